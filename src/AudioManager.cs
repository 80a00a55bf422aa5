using DarkTonic.MasterAudio;

/// <summary>
/// Plays the named sound effect through MasterAudio.
/// </summary>
public class AudioManager : MySingletonMonoBehaviour<AudioManager>
{
    public void PlaySound(string name)
    {
        MasterAudio.PlaySound(name);
    }

    public void PlaySound(string name, float delay)
    {
        MasterAudio.PlaySound(name, 1.0f, null, delay);
    }
}
