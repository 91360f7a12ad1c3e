using UnityEngine;
using UnityEngine.SceneManagement;

public class SubmarineButton : MonoBehaviour
{
    public void submarineButton()
    {
        SceneManager.LoadScene("Submarine");
    }
}
