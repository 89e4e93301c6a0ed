// Stand-in for NGUI's NGUITools (an asset-store UI plug-in, not to be had here): the one lookup the game calls.
using UnityEngine;

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        // A null go throws here, whereas NGUI returns null.
        for (var t = go.transform; t != null; t = t.parent)
        {
            var component = t.gameObject.GetComponent<T>();
            if (component != null)
                return component;
        }
        return null;
    }
}
