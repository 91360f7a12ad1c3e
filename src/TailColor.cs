/*
 * Picks this object's sprite once at Start from TailChanger.employee; any other value, such as
 * null, leaves the sprite unchanged.
 */
using UnityEngine;

public class TailColor : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite defaultEmployee;
    public Sprite goldenEmployee;
    public Sprite silverEmployee;


    private void Start()
    {
        spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        // These literals must match the option texts TailChanger adds, or no branch fires.
        if (TailChanger.employee == "default")
        {
            Debug.Log("default");
            spriteRenderer.sprite = defaultEmployee;
        }
        if (TailChanger.employee == "gold")
        {
            Debug.Log("gold");
            spriteRenderer.sprite = goldenEmployee;
        }
        if (TailChanger.employee == "silver")
        {
            Debug.Log("silver");
            spriteRenderer.sprite = silverEmployee;
        }
    }
}
