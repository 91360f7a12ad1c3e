/*
 * Sets the game over text once, when the scene starts. It picks the SnakeTails counter that
 * matches activeMode: 1 normal, 2 submarine, 3 fast.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScore : MonoBehaviour
{
    public Text gameOverScore;
    // Start is called before the first frame update
    void Start()
    {

        // Any other mode value leaves the text as it was set in the scene.
        if (SnakeTails.activeMode == 1)
        {
            gameOverScore.text = "You banned " + SnakeTails.score.ToString() + " toxic players.";
        }

        if (SnakeTails.activeMode == 2)
        {
            gameOverScore.text = "You banned " + SnakeTails.submarineScore.ToString() + " scripters.";
        }

        if (SnakeTails.activeMode == 3)
        {
            gameOverScore.text = "You banned " + SnakeTails.fastScore.ToString() + " toxic players.";
        }
    }
}
