/*
 * Sets activeMode to 2 and loads the Submarine scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SubmarineButton : MonoBehaviour
{
    public void submarineButton()
    {
        SnakeTails.activeMode = 2;
        SceneManager.LoadScene("Submarine");
    }
}
