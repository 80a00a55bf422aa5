using UnityEngine;

public class MyAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// Both methods need an Animator on this GameObject and look it up on every call.
    /// </summary>
    public void EnableAnimation()
    {
        gameObject.GetComponent<Animator>().enabled = true;
    }

    public void DisableAnimation()
    {
        gameObject.GetComponent<Animator>().enabled = false;
    }
}
