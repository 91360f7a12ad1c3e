/*
 * Makes the sprite blink once after spawning: hidden, shown briefly, then hidden for good, all
 * driven by a coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InvisApple : MonoBehaviour
{

    public GameObject player;

    private SpriteRenderer render;

    // Start is called before the first frame update
    void Start()
    {
        // The renderer must be fetched before the coroutine starts, because the coroutine's first
        // line uses it.
        render = gameObject.GetComponent<SpriteRenderer>();
        StartCoroutine(becomeInvis());

    }

    public IEnumerator becomeInvis()
    {
        render.enabled = false;
        // Hidden for 0.3 s, visible for 0.15 s, then hidden for good.
        yield return new WaitForSeconds(0.3f);
        render.enabled = true;
        yield return new WaitForSeconds(0.15f);
        render.enabled = false;

    }
}
