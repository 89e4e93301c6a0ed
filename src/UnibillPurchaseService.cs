/*
 * Base for store services: Init starts authentication as a coroutine that asks GameServer to
 * authorize the subclass's request, stores the returned user id in Auth and marks the service
 * authorized. Leaderboards, Google login, showing a leaderboard and sharing are off or do nothing
 * unless a subclass overrides them.
 */
using System.Collections;
using UnityEngine;

public abstract class UnibillPurchaseService : MonoBehaviour
{
    public bool authorized;

    public virtual void Init(string userid)
    {
        Auth(userid);
    }

    public virtual void Auth(string userID)
    {
        StartCoroutine(RequestAuthCoroutine(GetAuthRequest()));
    }

    public abstract AuthRequest GetAuthRequest();

    public abstract string GetClientId();

    public virtual bool EnabledLeaderboards()
    {
        return false;
    }

    public virtual bool CanLoginWithGoogle()
    {
        return false;
    }

    public virtual void ShowLeaderboard(Campaign campaign, int levelIndex)
    {
    }

    public virtual void CallStreamPublish(ShareObject shareObject, bool automatic)
    {
    }

    protected void OnAuthorized()
    {
        authorized = true;
    }

    protected IEnumerator RequestAuthCoroutine(AuthRequest request)
    {
        // A null request skips the server: no user id and not authorized, yet Auth.ready is still
        // set, so ready means finished, not signed in.
        if (request != null)
        {
            string userId = null;
            // Yielding the inner coroutine waits for Authorize to finish, so the callback has set
            // userId before it is stored; global:: is needed because Auth alone names this class's
            // method.
            yield return StartCoroutine(GameServer.Authorize(request, id => userId = id));
            global::Auth.userId = userId;
            OnAuthorized();
        }
        global::Auth.SetReady();
    }
}
