// Stand-in for the game's own server (not rebuilt): answers an authorization with a session user id
// one frame later, and keeps the requests it was sent so a run can show them.
using System;
using System.Collections;
using System.Collections.Generic;

public static class GameServer
{
    public static readonly List<AuthRequest> requests = new List<AuthRequest>();

    public static IEnumerator Authorize(AuthRequest request, Action<string> onAnswer)
    {
        requests.Add(request);
        yield return null;
        onAnswer(request.type + ":" + request.id);
    }
}
