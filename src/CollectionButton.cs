using UnityEngine;

public class CollectionButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The sound is started before the collection is shown.
    /// </summary>
    public void OnClick()
    {
        AudioManager.Instance.PlaySound("se_enter");

        GameManager.Instance.ShowCollection();
    }
}
