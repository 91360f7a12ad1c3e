/*
 * Spawns an invisible-apple prefab at a random point at start. It spawns another on any frame
 * where the static invisAppleAlive flag is false, and sets the flag to true with each spawn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InvisAppleSpawner : MonoBehaviour
{
    public GameObject prefab;

    private float randomX;

    private float randomY;


    private Vector2 pos;

    public static bool invisAppleAlive = false;

    // Start is called before the first frame update
    void Start()
    {
        SpawnInvisApples();
    }

    // Update is called once per frame
    void Update()
    {
        if (invisAppleAlive == false)
        {
            SpawnInvisApples();
        }
    }

    void SpawnInvisApples()
    {
        // Random.Range with int arguments excludes the maximum, giving x from -16 to 15 and y from
        // -11 to 10, in whole units.
        randomX = Random.Range(-16, 16);
        randomY = Random.Range(-11, 11);


        pos = new Vector2(randomX, randomY);
        invisAppleAlive = true;
        Instantiate(prefab, pos, prefab.transform.rotation);
    }
}
