/*
 * Button handler that loads the scene named Game Over by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButton : MonoBehaviour
{
    public void menuButton()
    {
        SceneManager.LoadScene("Game Over");
    }
}
