/*
 * Connects the game to PlayFab. Start logs in with the device's unique identifier, and a
 * successful login then fetches title data to show the newest version. Static Send methods upload
 * one score statistic per mode (AppleScore, Submarine, FastMode). The instance Get methods fetch
 * the top ten of a statistic and rebuild the rows under rowsParent, and the perm checks fetch the
 * top three and set shared static unlock flags. Every request is asynchronous and sends failures
 * to OnError, and highlighting and unlocks compare entries against loggedInPlayfabId, which is set
 * only once login succeeds.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayFabManager : MonoBehaviour
{
    /// <summary>
    /// Receives the Version value from title data after login.
    /// </summary>
    public Text versionText;

    public InputField nameInput;
    public GameObject rowPrefab;
    public Transform rowsParent;
    /// <summary>
    /// Stays null until OnLoginSuccess runs, so before that no leaderboard entry matches the player
    /// for highlighting or unlocks.
    /// </summary>
    string loggedInPlayfabId;

    /// <summary>
    /// These flags are static, so they outlive this component and its scene. The code here only
    /// ever sets them to true, and all three modes' perm checks write the same three flags.
    /// </summary>
    public static bool goldUnlocked = false;
    public static bool silverUnlocked = false;
    public static bool bronzeUnlocked = false;

    // Start is called before the first frame update
    void Start()
    {

        Login();
    }

    void Login()
    {
        // CreateAccount lets the first login on a device register a new player tied to its
        // identifier. GetPlayerProfile asks for the profile so the display name comes back in the
        // result payload.
        var request = new LoginWithCustomIDRequest
        { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true, InfoRequestParameters = new GetPlayerCombinedInfoRequestParams { GetPlayerProfile = true }, };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnError);
    }

    void OnLoginSuccess(LoginResult result)
    {
        Debug.Log("Successfully logged in");
        loggedInPlayfabId = result.PlayFabId;

        // Title data is requested only after login, because PlayFab client calls need a logged-in
        // session.
        GetTitleData();

        string name = null;
        if (result.InfoResultPayload.PlayerProfile.DisplayName != null)
            name = result.InfoResultPayload.PlayerProfile.DisplayName;
    }

    /// <summary>
    /// Shared failure callback for every request in this class. It only logs, so a failed call
    /// leaves the UI and the unlock flags unchanged.
    /// </summary>
    public static void OnError(PlayFabError error)
    {
        Debug.Log("Error");
        Debug.Log(error.GenerateErrorReport());
    }

    // The manager to send the highscore
    public static void SendLeaderboard(int score)
    {
        // This method is static so SnakeTails can call it without a reference to the manager. It
        // still depends on a session from an earlier successful login.
        var request = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
                    { new StatisticUpdate { StatisticName = "AppleScore", Value = score } }
        };
        PlayFabClientAPI.UpdatePlayerStatistics(request,
            OnLeaderboardUpdate,
            OnError
            );
    }

    public static void OnLeaderboardUpdate(UpdatePlayerStatisticsResult result)
    {
        Debug.Log("Highscore successfully sent!");
    }

    // Submarine leaderboard + perm
    public static void SendSubmarineLeaderboard(int submarineScore)
    {
        // The same upload as SendLeaderboard, but to the Submarine statistic, which SnakeTails
        // sends when a mode 2 run ends.
        var request = new UpdatePlayerStatisticsRequest
        {

            Statistics = new List<StatisticUpdate>
                    { new StatisticUpdate { StatisticName = "Submarine", Value = submarineScore } }

        };
        PlayFabClientAPI.UpdatePlayerStatistics(request,
            OnSubmarineLeaderboardUpdate,
            OnError
            );
    }

    public static void OnSubmarineLeaderboardUpdate(UpdatePlayerStatisticsResult result)
    {
        Debug.Log("Submarine Highscore successfully sent!");
    }

    public void GetSubmarineLeaderboard()
    {
        // StartPosition 0 with MaxResultsCount 10 fetches ranks 1 to 10, and fewer rows come back
        // if fewer players have a score.
        var request = new GetLeaderboardRequest
        {
            StatisticName = "Submarine",
            StartPosition = 0,
            MaxResultsCount = 10
        };
        PlayFabClientAPI.GetLeaderboard(request, OnSubmarineLeaderboardGet, OnError);
    }

    void OnSubmarineLeaderboardGet(GetLeaderboardResult result)
    {
        // Old rows are cleared first so repeated calls don't stack rows. Destroy takes effect at
        // the end of the frame, so removing children while iterating rowsParent doesn't disturb
        // the loop.
        foreach (Transform item in rowsParent)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in result.Leaderboard)
        {
            GameObject newGO = Instantiate(rowPrefab, rowsParent);
            // The row prefab must hold at least three Text components, in the order rank, name,
            // score.
            Text[] texts = newGO.GetComponentsInChildren<Text>();
            // Position is zero-based, so the leader shows as "1." and the tenth row as "10.".
            texts[0].text = (item.Position + 1).ToString() + ".";
            texts[1].text = item.DisplayName;
            texts[2].text = item.StatValue.ToString();
            // The player's own row turns fully cyan unless it is first. In first place only the
            // yellow name colour below applies, and the rank and score keep the prefab colour.
            if (item.PlayFabId == loggedInPlayfabId)
            {
                if (item.Position != 0)
                {
                    texts[0].color = Color.cyan;
                    texts[1].color = Color.cyan;
                    texts[2].color = Color.cyan;

                }
            }
            if (item.Position == 0)
            {
                texts[1].color = Color.yellow;
            }
        }
    }


    public void GetLeaderboard()
    {
        // Same layout and range as the submarine board, read from the AppleScore statistic.
        var request = new GetLeaderboardRequest
        {
            StatisticName = "AppleScore",
            StartPosition = 0,
            MaxResultsCount = 10
        };
        PlayFabClientAPI.GetLeaderboard(request, OnLeaderboardGet, OnError);
    }

    // Gets the regular leaderboard
    void OnLeaderboardGet(GetLeaderboardResult result)
    {
        foreach (Transform item in rowsParent)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in result.Leaderboard)
        {
            GameObject newGO = Instantiate(rowPrefab, rowsParent);
            Text[] texts = newGO.GetComponentsInChildren<Text>();
            texts[0].text = (item.Position + 1).ToString() + ".";
            texts[1].text = item.DisplayName;
            texts[2].text = item.StatValue.ToString();
            if (item.PlayFabId == loggedInPlayfabId)
            {
                if (item.Position != 0)
                {
                    texts[0].color = Color.cyan;
                    texts[1].color = Color.cyan;
                    texts[2].color = Color.cyan;

                }
            }
            if (item.Position == 0)
            {
                texts[1].color = Color.yellow;
            }
        }
    }


    void OnExecuteSuccess(ExecuteCloudScriptResult result)
    {
        Debug.Log(result);
    }

    /// <summary>
    /// SUbmit the name from the input field
    /// </summary>
    public void SubmitNameButton()
    {
        // Sends the input text as the title display name shown in the leaderboard name column. If
        // PlayFab rejects the name, OnError only logs it and this scene stays open.
        var request = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = nameInput.text,
        };
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnDisplayNameUpdate, OnError);

    }

    // Leads back to the menu scene
    void OnDisplayNameUpdate(UpdateUserTitleDisplayNameResult result)
    {
        Debug.Log("Name registered!");
        // The menu scene loads only once PlayFab confirms the name.
        SceneManager.LoadScene("Choosing");
    }

    // Permission key for the submarine mode
    public void GetSubmarinePerm()
    {
        // Only the top three are fetched, because positions 0, 1 and 2 are the only ones that
        // unlock anything.
        var request = new GetLeaderboardRequest
        {
            StatisticName = "Submarine",
            StartPosition = 0,
            MaxResultsCount = 3
        };
        PlayFabClientAPI.GetLeaderboard(request, OnSubmarinePermCheck, OnError);
    }

    void OnSubmarinePermCheck(GetLeaderboardResult result)
    {

        foreach (var item in result.Leaderboard)
        {
            if (item.PlayFabId == loggedInPlayfabId)
            {
                // The checks are cumulative: position 0 sets all three flags, position 1 sets
                // silver and bronze, and position 2 sets only bronze.
                if (item.Position == 0)
                {
                    goldUnlocked = true;
                    Debug.Log("goldUnlocked");
                }
                if (item.Position < 2)
                {
                    silverUnlocked = true;
                    Debug.Log("silverUnlocked");
                }
                if (item.Position < 3)
                {
                    bronzeUnlocked = true;
                    Debug.Log("bronzeUnlocked");
                }

            }
        }
    }

    public void GetPerms()
    {
        // The same top-three check against AppleScore. It writes the same shared flags, without
        // logging.
        var request = new GetLeaderboardRequest
        {
            StatisticName = "AppleScore",
            StartPosition = 0,
            MaxResultsCount = 3
        };
        PlayFabClientAPI.GetLeaderboard(request, OnPermsCheck, OnError);
    }

    void OnPermsCheck(GetLeaderboardResult result)
    {

        foreach (var item in result.Leaderboard)
        {
            if (item.PlayFabId == loggedInPlayfabId)
            {
                if (item.Position == 0)
                {

                    goldUnlocked = true;

                }
                if (item.Position < 2)
                {

                    silverUnlocked = true;

                }
                if (item.Position < 3)
                {

                    bronzeUnlocked = true;

                }

            }
        }
    }

    //Fast Mode leaderboard and perm

    //FM leaderboard send
    public static void SendFMLeaderboard(int fastScore)
    {
        // Uploads the fast mode score to the FastMode statistic, and SnakeTails calls it when a
        // mode 3 run ends.
        var request = new UpdatePlayerStatisticsRequest
        {

            Statistics = new List<StatisticUpdate>
                    { new StatisticUpdate { StatisticName = "FastMode", Value = fastScore } }

        };
        PlayFabClientAPI.UpdatePlayerStatistics(request,
            OnFMLeaderboardUpdate,
            OnError
            );
    }

    public static void OnFMLeaderboardUpdate(UpdatePlayerStatisticsResult result)
    {
        Debug.Log("Fast Mode highscore sent!");
    }

    //FM leaderboard get
    public void GetFMLeaderboard()
    {
        // Top ten of FastMode, shown by OnFMLeaderboardGet with the same row layout and colours as
        // the other boards.
        var request = new GetLeaderboardRequest
        {
            StatisticName = "FastMode",
            StartPosition = 0,
            MaxResultsCount = 10
        };
        PlayFabClientAPI.GetLeaderboard(request, OnFMLeaderboardGet, OnError);
    }

    void OnFMLeaderboardGet(GetLeaderboardResult result)
    {
        foreach (Transform item in rowsParent)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in result.Leaderboard)
        {
            GameObject newGO = Instantiate(rowPrefab, rowsParent);
            Text[] texts = newGO.GetComponentsInChildren<Text>();
            texts[0].text = (item.Position + 1).ToString() + ".";
            texts[1].text = item.DisplayName;
            texts[2].text = item.StatValue.ToString();
            if (item.PlayFabId == loggedInPlayfabId)
            {
                if (item.Position != 0)
                {
                    texts[0].color = Color.cyan;
                    texts[1].color = Color.cyan;
                    texts[2].color = Color.cyan;

                }
            }
            if (item.Position == 0)
            {
                texts[1].color = Color.yellow;
            }
        }
    }

    // FM perm
    public void GetFMPerms()
    {
        // Top three of FastMode for the same gold, silver and bronze rules as the other perm
        // checks.
        var request = new GetLeaderboardRequest
        {
            StatisticName = "FastMode",
            StartPosition = 0,
            MaxResultsCount = 3
        };
        PlayFabClientAPI.GetLeaderboard(request, OnFMPermsCheck, OnError);
    }

    void OnFMPermsCheck(GetLeaderboardResult result)
    {

        foreach (var item in result.Leaderboard)
        {
            if (item.PlayFabId == loggedInPlayfabId)
            {
                if (item.Position == 0)
                {

                    goldUnlocked = true;

                }
                if (item.Position < 2)
                {

                    silverUnlocked = true;

                }
                if (item.Position < 3)
                {

                    bronzeUnlocked = true;

                }

            }
        }
    }

    //title data

    private void GetTitleData()
    {
        var request = new GetTitleDataRequest();

        PlayFabClientAPI.GetTitleData(request, OnTitleDataReceived, OnError);
    }

    // check verion in this method
    private void OnTitleDataReceived(GetTitleDataResult result)
    {
        // A missing Data map or a missing Version key only logs, and versionText keeps its
        // previous text.
        if (result.Data == null || !result.Data.ContainsKey("Version"))
        {
            Debug.Log("Version error");
            return;
        }
        // For example, a Version value of 1.2 shows as "Newest version v 1.2".
        versionText.text = "Newest version v " + result.Data["Version"];
    }

}
