/*
 * Spawns a copy of the prefab at a random point at start. It spawns again on any frame where the
 * shared static flag fastAppleAlive is false, and sets the flag back to true on each spawn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FastAppleSpawner : MonoBehaviour
{
    public GameObject prefab;

    private float randomX;

    private float randomY;

    private Vector2 pos;

    public static bool fastAppleAlive = false;

    // Start is called before the first frame update
    void Start()
    {
        SpawnApples();
    }

    // Update is called once per frame
    void Update()
    {
        if (fastAppleAlive == false)
        {
            SpawnApples();
        }
    }

    void SpawnApples()
    {
        // The integer overload of Random.Range excludes its upper bound, so x is a whole number
        // from -16 to 15 and y is from -11 to 10.
        randomX = Random.Range(-16, 16);
        randomY = Random.Range(-11, 11);


        pos = new Vector2(randomX, randomY);
        fastAppleAlive = true;
        Instantiate(prefab, pos, prefab.transform.rotation);
    }
}
