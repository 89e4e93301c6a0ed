/*
 * Handles Android store sign-in, leaderboards and score sharing. When the AUTHORIZE_BY_GOOGLE flag
 * is set, sign-in goes through the leaderboard service. Otherwise authorization is reported as
 * done at once and a Google advertising ID is fetched for the server auth request. Whichever ID
 * was obtained is kept in userId and returned as the client ID.
 */
using System.Collections;
using UnityEngine;

public class AndroidPlayStore : UnibillPurchaseService
{
    private string userId;

    public AndroidPlayStore()
    {
    }

    public override void Auth(string userID)
    {
        Debug.Log("AndroidPlayStore auth");

        // With the flag set, nothing further happens until OnSocialReady is called back. In the
        // other branch, success is reported before the advertising ID arrives.
        if (The.config.HasFlag(Flag.AUTHORIZE_BY_GOOGLE))
        {
            LeaderboardAchievementService.Init(OnSocialReady);
        }
        else
        {
            Integration.OnAuthorizationSuccessSaveReady();
            OnAuthorized();
            GCMBridge.GetGoogleAdId(AuthorizeWithGoogleAdId);
        }
    }

    public void AuthorizeWithGoogleAdId(string googleAdId)
    {
        userId = googleAdId;

        // The ID is stored even when the server request is skipped, so GetClientId still returns
        // it after a partner login.
        if (!global::Auth.HasLogedInWithPartner())
        {
            StartCoroutine(GoogleAdIdAuthCoroutine(googleAdId));
        }
    }

    public override string GetClientId()
    {
        return userId;
    }

    private IEnumerator GoogleAdIdAuthCoroutine(string googleAdId)
    {
        yield return StartCoroutine(RequestAuthCoroutine(new AuthRequest(googleAdId, "googleadid")));
        // Online saves are reinitialised only after the auth request coroutine has finished.
        OnlineSaves.Reinit();
    }

    public override bool EnabledLeaderboards()
    {
        return LeaderboardAchievementService.IsAuthenticated();
    }

    public override void ShowLeaderboard(Campaign campaign, int levelIndex)
    {
        LeaderboardAchievementService.ShowLeaderboard(LeaderboardAchievementService.instance.GetLeaderboardId(campaign.ToString(), levelIndex));
    }

    public override void CallStreamPublish(ShareObject shareObject, bool automatic)
    {
        // Only wins publish a score, and the automatic argument is not used.
        if (shareObject.type == ShareActionTypes.Win)
        {
            LeaderboardAchievementService.PublishScore(The.levelAbstract.Campaign.ToString(), The.levelAbstract.Index, ProgressLogic.GetLeaderboardScore());
        }
    }

    public override bool CanLoginWithGoogle()
    {
        return false;
    }

    private void OnSocialReady(bool success)
    {
        if (success)
        {
            userId = LeaderboardAchievementService.GetUserId();
            StartCoroutine(RequestAuthCoroutine(GetAuthRequest()));
        }
        else
        {
            // A failed sign-in marks auth as ready without sending any request.
            global::Auth.SetReady();
        }
    }

    public override AuthRequest GetAuthRequest()
    {
        // Null means no request can be built, either because auth is disabled or because the
        // leaderboard sign-in has not completed.
        if (!global::Auth.IsAuthEnabled())
        {
            return null;
        }

        if (!LeaderboardAchievementService.IsAuthenticated())
        {
            return null;
        }

        return new DeviceAuthRequest(userId, "ANDROID", string.Empty);
    }
}
