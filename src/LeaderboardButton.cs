/*
 * Button handlers that each load one leaderboard scene by name, for normal, submarine or fast
 * mode. Each name must match a scene in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LeaderboardButton : MonoBehaviour
{
    public void leaderboardButton()
    {
        SceneManager.LoadScene("Leaderboard");
    }
    public void submarineLeaderboardButton()
    {
        SceneManager.LoadScene("SubmarineLeaderboard");
    }

    public void fastModeLeaderboardButton()
    {
        SceneManager.LoadScene("FMLeaderboard");
    }
}
