using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Text scoreText;
    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame from the static counter, so it always shows the current normal-mode
        // score.
        scoreText.text = "Banned: " + SnakeTails.score.ToString();
    }
}
