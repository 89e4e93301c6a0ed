/*
 * Plays a clip at the world origin through AudioSource.PlayClipAtPoint.
 */
using UnityEngine;

public static class SoundUtils
{
    public static void PlaySound(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, new Vector3());
    }
}
