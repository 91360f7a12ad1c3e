/*
 * Restarts the last played mode from the space key or a button. Each restart zeroes that mode's
 * score and resets its movement speed before the scene loads. The mode-change buttons set
 * SnakeTails.activeMode first and then reuse TryAgain.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartAgain : MonoBehaviour
{
    // Update is called once per frame


    void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            TryAgain();
        }
    }

    public void TryAgain()
    {

        if (SnakeTails.activeMode == 1)
        {
            SceneManager.LoadScene("SampleScene");
            // Non-additive LoadScene finishes on a later frame, so resetting the statics after the
            // call still happens before the new scene runs.
            SnakeTails.score = 0;
            Movement.moveSpeed = 10.0f;
        }
        else if (SnakeTails.activeMode == 2)
        {
            SceneManager.LoadScene("Submarine");
            SnakeTails.submarineScore = 0;
            Movement.moveSpeed = 10.0f;

        }
        else
        {
            // Every mode other than 1 or 2, including 0, restarts fast mode.
            SnakeTails.fastScore = 0;
            FastMovement.fastMoveSpeed = 90.0f;
            SceneManager.LoadScene("FastMode");
        }
    }



    public void normalModeChange()
    {
        SnakeTails.activeMode = 1;
        TryAgain();
    }

    public void submarineModeChange()
    {
        SnakeTails.activeMode = 2;
        TryAgain();
    }

    public void fastModeChange()
    {
        SnakeTails.activeMode = 3;
        TryAgain();
    }
    /// <summary>
    /// Application.Quit has no effect when running inside the Unity editor.
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }
}
