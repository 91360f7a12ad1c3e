using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayButton : MonoBehaviour
{
    public void playButton()
    {
        SceneManager.LoadScene("SampleScene");
    }

    public void submarineButton()
    {
        SceneManager.LoadScene("Submarine");
    }

    public void fastModeButton()
    {
        SceneManager.LoadScene("FastMode");
    }
}
