/*
 * Checks how the Android store services sign in. SignIn clears the static sign-in and save state,
 * sets the config flags, creates the store component and calls Init. It then pumps frames so that
 * GameServer, which answers a request after one frame, has replied. Tests then read the requests
 * the server kept, Auth, OnlineSaves and the store's flags.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>Makes the store service as the start does, signs in and pumps frames until the server has answered.</summary>
    static T SignIn<T>(Flag[] flags, string partnerId = null) where T : UnibillPurchaseService, new()
    {
        Engine.Reset();
        // This state is static, so values left by an earlier test could otherwise satisfy these
        // asserts.
        GameServer.requests.Clear();
        Auth.userId = null;
        Auth.partnerId = partnerId;
        Auth.ready = false;
        OnlineSaves.ready = false;
        OnlineSaves.userId = null;
        The.config = new Config(flags);
        var store = new GameObject("Store").AddComponent<T>();
        store.Init(GlobalSetup.deviceID);
        for (var i = 0; i < 5; i++)
            Engine.Frame(0.05f);
        return store;
    }

    [Fact]
    public void GooglePlayGamesSignIn()
    {
        LeaderboardAchievementService.signInFails = false;
        // With both flags, one DeviceAuthRequest of type ANDROID carries the leaderboard service's
        // user id, and Auth.userId becomes the server's type:id answer.
        var store = SignIn<AndroidPlayStore>(new[] { Flag.AUTHORIZE_BY_GOOGLE, Flag.AUTH });
        var request = Assert.IsType<DeviceAuthRequest>(Assert.Single(GameServer.requests));
        Assert.Equal(LeaderboardAchievementService.GetUserId(), request.id);
        Assert.Equal("ANDROID", request.type);
        Assert.Equal("ANDROID:" + request.id, Auth.userId);
        Assert.True(store.authorized);
        Assert.True(Auth.ready);

        // Without AUTH nothing is sent and the store stays unauthorized, yet Auth still becomes
        // ready.
        store = SignIn<AndroidPlayStore>(new[] { Flag.AUTHORIZE_BY_GOOGLE });
        Assert.Empty(GameServer.requests);
        Assert.False(store.authorized);
        Assert.True(Auth.ready);

        LeaderboardAchievementService.signInFails = true;
        store = SignIn<AndroidPlayStore>(new[] { Flag.AUTHORIZE_BY_GOOGLE, Flag.AUTH });
        // Reset at once so later sign-ins succeed.
        LeaderboardAchievementService.signInFails = false;
        Assert.Empty(GameServer.requests);
        Assert.True(Auth.ready);
        Assert.False(store.EnabledLeaderboards());
    }

    [Fact]
    public void AdvertisingIdSignIn()
    {
        // AUTH alone signs in with the advertising id as the client id, and the saves share the
        // resulting user id.
        var store = SignIn<AndroidPlayStore>(new[] { Flag.AUTH });
        Assert.True(OnlineSaves.ready);
        Assert.True(store.authorized);
        var request = Assert.Single(GameServer.requests);
        Assert.Equal("googleadid", request.type);
        Assert.Equal(request.id, store.GetClientId());
        Assert.Equal("googleadid:" + request.id, Auth.userId);
        Assert.Equal(Auth.userId, OnlineSaves.userId);

        // With a partner id nothing is sent and the saves get no user id.
        SignIn<AndroidPlayStore>(new[] { Flag.AUTH }, "partner");
        Assert.Empty(GameServer.requests);
        Assert.Null(OnlineSaves.userId);
    }

    [Fact]
    public void WinSharePublishesTheScore()
    {
        // Level 7 of Main gives the leaderboard id Main_7, with campaign and level joined by _.
        var logic = BoardTests.Start("Main 7 10 0\nY G\nR B");
        logic.Score = 1234;
        LeaderboardAchievementService.signInFails = false;
        var store = SignIn<AndroidPlayStore>(new[] { Flag.AUTHORIZE_BY_GOOGLE });
        Assert.True(store.EnabledLeaderboards());
        LeaderboardAchievementService.scores.Clear();
        // An Invite share publishes nothing; only the Win share publishes the current score.
        store.CallStreamPublish(new ShareObject(ShareActionTypes.Invite), false);
        Assert.Empty(LeaderboardAchievementService.scores);
        store.CallStreamPublish(new ShareObject(ShareActionTypes.Win), false);
        Assert.Equal(1234, LeaderboardAchievementService.scores["Main_7"]);
        var console = System.Console.Out;
        var shown = new System.IO.StringWriter();
        // ShowLeaderboard logs the board, and its text is caught from Console.
        System.Console.SetOut(shown);
        store.ShowLeaderboard(Campaign.Main, 7);
        System.Console.SetOut(console);
        Assert.Contains("Main_7", shown.ToString());
    }

    [Fact]
    public void LegacyStoreSignsInWithTheDeviceId()
    {
        // The legacy store sends the device's unique identifier in an ANDROID request, reports
        // GlobalSetup.deviceID as client id and has no leaderboards.
        var store = SignIn<AndroidPlayStoreLegacy>(new[] { Flag.AUTH });
        var request = Assert.IsType<DeviceAuthRequest>(Assert.Single(GameServer.requests));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, request.id);
        Assert.Equal("ANDROID", request.type);
        Assert.Equal(GlobalSetup.deviceID, store.GetClientId());
        Assert.True(store.authorized);
        Assert.True(Auth.ready);
        Assert.False(store.EnabledLeaderboards());
    }
}
