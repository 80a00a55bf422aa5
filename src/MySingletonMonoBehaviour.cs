using UnityEngine;

/// <summary>
/// The scene's one object of type T. Found again once that one is destroyed (a new scene), and null
/// where the scene has none.
/// </summary>
public class MySingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
