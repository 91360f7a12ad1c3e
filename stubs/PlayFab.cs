// A small stand-in for the PlayFab title server, a game's server that can't be had here: not PlayFab
// itself. It answers the five client calls the game makes, at once, doing the work on its own data: one
// JSON file, the setting PLAYFAB_STORE, else playfab.json in the temp folder, read and written on each call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return ErrorMessage;
        }
    }

    public static class PlayFabClientAPI
    {
        class Player
        {
            public string CustomId, PlayFabId, DisplayName;
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        class Store
        {
            public List<Player> Players = new List<Player>();
            public Dictionary<string, string> TitleData = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static string loggedIn;

        static string StorePath => Environment.GetEnvironmentVariable("PLAYFAB_STORE") ?? Path.Combine(Path.GetTempPath(), "playfab.json");

        static Store Load()
        {
            return File.Exists(StorePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(StorePath), json) : new Store();
        }

        static void Save(Store store)
        {
            File.WriteAllText(StorePath, JsonSerializer.Serialize(store, json));
        }

        static PlayFabError Error(string message)
        {
            return new PlayFabError { ErrorMessage = message };
        }

        // The logged-in player, or null after reporting the error.
        static Player LoggedIn(Store store, Action<PlayFabError> errorCallback)
        {
            var player = store.Players.Find(p => p.PlayFabId == loggedIn);
            if (player == null)
            {
                errorCallback(Error("NotAuthenticated: no player is logged in"));
            }
            return player;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var store = Load();
            var player = store.Players.Find(p => p.CustomId == request.CustomId);
            if (player == null && !request.CreateAccount)
            {
                errorCallback(Error("AccountNotFound: " + request.CustomId));
                return;
            }
            if (player == null)
            {
                // Display names are not checked for uniqueness in this stub. PlayFab refuses a
                // title display name that another player already has.
                player = new Player { CustomId = request.CustomId, PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
                store.Players.Add(player);
                Save(store);
            }
            loggedIn = player.PlayFabId;
            var profile = request.InfoRequestParameters?.GetPlayerProfile == true ? new PlayerProfileModel { DisplayName = player.DisplayName } : null;
            resultCallback(new LoginResult { PlayFabId = player.PlayFabId, InfoResultPayload = new GetPlayerCombinedInfoResultPayload { PlayerProfile = profile } });
        }

        // Keeps the higher of the stored and the sent value of each statistic.
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var store = Load();
            var player = LoggedIn(store, errorCallback);
            if (player == null)
            {
                return;
            }
            foreach (var update in request.Statistics)
            {
                player.Statistics[update.StatisticName] = player.Statistics.TryGetValue(update.StatisticName, out var stored) ? Math.Max(stored, update.Value) : update.Value;
            }
            Save(store);
            resultCallback(new UpdatePlayerStatisticsResult());
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var store = Load();
            if (LoggedIn(store, errorCallback) == null)
            {
                return;
            }
            var board = store.Players.Where(p => p.Statistics.ContainsKey(request.StatisticName))
                .OrderByDescending(p => p.Statistics[request.StatisticName])
                .Select((p, i) => new PlayerLeaderboardEntry { Position = i, PlayFabId = p.PlayFabId, DisplayName = p.DisplayName, StatValue = p.Statistics[request.StatisticName] })
                .Skip(request.StartPosition).Take(request.MaxResultsCount);
            resultCallback(new GetLeaderboardResult { Leaderboard = board.ToList() });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var store = Load();
            var player = LoggedIn(store, errorCallback);
            if (player == null)
            {
                return;
            }
            var length = request.DisplayName?.Length ?? 0;
            if (length < 3 || length > 25)
            {
                errorCallback(Error("InvalidParams: DisplayName must be 3 to 25 characters"));
                return;
            }
            player.DisplayName = request.DisplayName;
            Save(store);
            resultCallback(new UpdateUserTitleDisplayNameResult());
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var store = Load();
            if (LoggedIn(store, errorCallback) != null)
            {
                resultCallback(new GetTitleDataResult { Data = store.TitleData });
            }
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetPlayerProfile;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public PlayerProfileModel PlayerProfile;
    }

    public class PlayerProfileModel
    {
        public string DisplayName;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int MaxResultsCount;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public int Position;
        public string PlayFabId, DisplayName;
        public int StatValue;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
    }

    public class GetTitleDataRequest
    {
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class ExecuteCloudScriptResult
    {
    }
}
