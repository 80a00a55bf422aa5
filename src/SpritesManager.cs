using UnityEngine;

/// <summary>
/// Loads art by name from Resources; null where there is no such art.
/// </summary>
public class SpritesManager : MySingletonMonoBehaviour<SpritesManager>
{
    public Sprite LoadSprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }
}
