using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the game through the start, as a user does, on a store file and a device id of its own.
public class GameTests
{
    readonly string store = Path.GetTempFileName();

    string Boot(string titleData = "{\"Version\":\"2.1\"}")
    {
        File.WriteAllText(store, "{\"TitleData\":" + titleData + "}");
        Environment.SetEnvironmentVariable("PLAYFAB_STORE", store);
        Environment.SetEnvironmentVariable("DEVICE_ID", Guid.NewGuid().ToString());
        return Program.Boot();
    }

    [Fact]
    public void LoginShowsTheNewestVersion()
    {
        Assert.Contains("Version: \"Newest version v 2.1\"", Boot());
        Assert.Contains("\"PlayFabId\"", File.ReadAllText(store));
        Assert.Contains("Version: \"\"", Boot("{}"));
    }
}
