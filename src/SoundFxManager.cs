using UnityEngine;

public class SoundFxManager : MonoBehaviour
{
    public static SoundFxManager instance;

    // blank placeholders: the game's sound files are not part of these sources
    public AudioClip CremeDestroyed = AudioClip.Create("CremeDestroyed", 1, 1, 44100, false);
    public AudioClip ChocolateDestroyed = AudioClip.Create("ChocolateDestroyed", 1, 1, 44100, false);

    void Awake()
    {
        instance = this;
    }
}
