using UnityEngine;
using UnityEngine.UI;

public class SubmarineScore : MonoBehaviour
{
    public Text submarineScoreText;

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame from the static counter, so it always shows the current submarine
        // score.
        submarineScoreText.text = "Banned: " + SnakeTails.submarineScore.ToString();
    }
}
