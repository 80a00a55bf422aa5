/*
 * Forwards each pointer click on this object to a serializable UnityEvent with the clicked
 * GameObject; AddClickHandler adds code listeners beside inspector ones.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ClickHandler : MonoBehaviour, IPointerClickHandler
{
    [System.Serializable]
    public class ClickEvent : UnityEvent<GameObject>
    { }

    [SerializeField]
    private ClickEvent clickHandler;

    public void OnPointerClick(PointerEventData eventData)
    {
        clickHandler.Invoke(gameObject);
    }

    public void AddClickHandler(UnityAction<GameObject> handler)
    {
        this.clickHandler.AddListener(handler);
    }
}
