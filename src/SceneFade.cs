/*
 * Draws a full-screen texture in OnGUI and fades it in or out. A fade-out that reaches full
 * opacity loads SceneName. The mode's integer value, -1, 0 or 1, is the direction alpha moves, and
 * the default fadeIn reveals the scene from opaque.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneFade : MonoBehaviour
{
    public Texture2D fadeOutTexture;

    private float fadeSpeed = 1f;

    private float alpha = 1.0f;

    private int drawDepth = -1000;

    private string sceneName = string.Empty;

    private ActionMode mode = ActionMode.fadeIn;

    void Start ()
    {
    }

    void Update ()
    {
    }

    void OnGUI()
    {
        if(mode != ActionMode.ready)
        {

            // At fadeSpeed 1 a fade takes about one second. The clamp lets the checks below
            // compare exactly with 0 and 1.
            alpha += (int)mode * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);

            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), fadeOutTexture);

            if(mode == ActionMode.fadeOut && alpha == 1.0f && sceneName.Length > 0)
            {
                SceneManager.LoadScene(sceneName);
                // Clearing the name keeps later OnGUI calls from loading the scene again.
                sceneName = string.Empty;
            }

            // A finished fade-in stops drawing; a finished fade-out keeps drawing the opaque
            // texture.
            if(mode == ActionMode.fadeIn && alpha == 0f)
            {
                mode = ActionMode.ready;
            }
        }
    }

    public void fadeIn()
    {
        mode = ActionMode.fadeIn;
    }

    public void fadeOut()
    {
        mode = ActionMode.fadeOut;
    }

    public string SceneName
    {
        get{return sceneName;}
        set{sceneName = value;}
    }

    public enum ActionMode : int
    {
        ready = 0,
        fadeIn = -1,
        fadeOut = 1,
    }

}
