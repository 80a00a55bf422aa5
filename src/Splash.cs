using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(ChangeScene());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator ChangeScene()
    {
        // Shows the splash for 3 seconds before fading.
        yield return new WaitForSeconds(3);
        GameObject.Find("MainCamera").GetComponent<SceneFade>().fadeOut();
        // The scene name is set after the fade starts, so SceneFade must read it only once the
        // fade completes.
        GameObject.Find("MainCamera").GetComponent<SceneFade>().SceneName = "Select";
    }
}
