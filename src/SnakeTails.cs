/*
 * Runs the snake head's scoring for all three modes. Start places the first apple for activeMode,
 * and each eaten apple adds score, raises both speed statics and spawns a replacement of the same
 * kind at a random point. Hitting a border sends the current mode's static score to PlayFab and
 * loads Game Over. The static counters carry over into the game over and restart screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SnakeTails : MonoBehaviour
{
    /// <summary>
    /// The static counters survive scene loads, and StartAgain resets the one for the mode being
    /// restarted.
    /// </summary>
    public static int score;

    public static int submarineScore;

    public static int fastScore;

    public static int activeMode;

    public GameObject appleprefab;

    public GameObject invisAppleprefab;

    public GameObject fastAppleprefab;

    private float randomX;

    private float randomY;


    private Vector2 pos;


    // Start is called before the first frame update
    void Start()
    {

        // pos has not been assigned yet, so the first apple appears at the origin (0, 0). Mode
        // values other than 1, 2 or 3 spawn no apple.
        if (activeMode == 1)
        {


            Instantiate(appleprefab, pos, appleprefab.transform.rotation);
        }
        else if (activeMode == 2)
        {
            Instantiate(invisAppleprefab, pos, invisAppleprefab.transform.rotation);

        }

        if (activeMode == 3)
        {
            Instantiate(fastAppleprefab, pos, fastAppleprefab.transform.rotation);

        }


    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Apple")
        {
            Destroy(other.gameObject);
            // Both speeds rise on every apple, whatever the mode: after 5 apples,
            // Movement.moveSpeed starting at 10 is 15.
            Movement.moveSpeed += 1.0f;
            FastMovement.fastMoveSpeed += 2f;

            randomX = Random.Range(-16, 16);
            randomY = Random.Range(-11, 11);


            pos = new Vector2(randomX, randomY);
            // Unity names an instantiated copy after its prefab plus "(Clone)", so the name tells
            // which kind was eaten. A name matching none of these three adds no score and spawns
            // no replacement.
            if (other.gameObject.name == "Apple(Clone)")
            {
                score += 1;
                Instantiate(appleprefab, pos, appleprefab.transform.rotation);
            }
            else if (other.gameObject.name == "InvisApple(Clone)")
            {
                submarineScore += 1;
                Instantiate(invisAppleprefab, pos, invisAppleprefab.transform.rotation);

            }
            else if (other.gameObject.name == "FastApple(Clone)")
            {
                // Fast apples count 10 each, so 3 eaten gives a fastScore of 30.
                fastScore += 10;
                Instantiate(fastAppleprefab, pos, fastAppleprefab.transform.rotation);
            }
        }

        else if (other.tag == "Border")
        {
            // A border ends the run. The current mode's score goes to its own statistic, and any
            // mode other than 2 or 3, including 0, is sent as normal and stored as mode 1.
            if (activeMode == 2)
            {
                PlayFabManager.SendSubmarineLeaderboard(submarineScore);
                activeMode = 2;
            }
            else if (activeMode == 3)
            {
                PlayFabManager.SendFMLeaderboard(fastScore);
                activeMode = 3;
            }
            else
            {
                PlayFabManager.SendLeaderboard(score);
                activeMode = 1;
            }
            // The upload is asynchronous, so the scene change doesn't wait for its reply.
            Destroy(this.gameObject);
            SceneManager.LoadScene("Game Over");


        }

    }





}
