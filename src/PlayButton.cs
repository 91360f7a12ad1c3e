/*
 * Menu handlers that set SnakeTails.activeMode to 1, 2 or 3 before loading that mode's scene. The
 * game and game over scenes read the value later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayButton : MonoBehaviour
{
    public void playButton()
    {
        SnakeTails.activeMode = 1;
        SceneManager.LoadScene("SampleScene");
    }

    public void submarineButton()
    {
        SnakeTails.activeMode = 2;
        SceneManager.LoadScene("Submarine");
    }

    public void fastModeButton()
    {
        SnakeTails.activeMode = 3;
        SceneManager.LoadScene("FastMode");
    }
}
