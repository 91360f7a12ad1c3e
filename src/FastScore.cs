using UnityEngine;
using UnityEngine.UI;

public class FastScore : MonoBehaviour
{
    public Text scoreText;
    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame from the static counter, so it always shows the current fast-mode
        // score.
        scoreText.text = "Banned: " + SnakeTails.fastScore.ToString();
    }
}
