/*
 * Runs the collection screen as a single shared instance. The panel waits one panel-height above
 * its rest position. Show rebuilds the grid through addCollectionItem, pads it to full rows of
 * three, and slides the panel into place. Close slides it back up and tells GameManager. Zoom
 * requests from cells pass through to zoomView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectionManager : MySingletonMonoBehaviour<CollectionManager> {

	[SerializeField]
	private Camera collectionCamera;

	[SerializeField]
	private AddCollectionItem addCollectionItem;

	[SerializeField]
	private ZoomView zoomView;

	public void Awake()
	{
		// A second copy removes only this component, so the first registered instance stays the
		// one all callers reach.
		if (this != MySingletonMonoBehaviour<CollectionManager>.Instance)
		{
			Destroy(this);
			return;
		}
	}

	// Use this for initialization
	void Start ()
	{
		Initialize();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void Initialize()
	{
		float height = gameObject.GetComponent<RectTransform>().rect.height;

		// Placing the panel one full rect height up keeps it off view until Show moves it to the
		// origin.
		gameObject.transform.localPosition = new Vector3(0f, height, 0f);
	}

	public void Show(List<Item> items)
	{
		// Existing cells are cleared first so repeated Show calls don't stack grids.
		addCollectionItem.DestroyInstance();
		int i = 0;
		foreach (Item item in items)
		{
			addCollectionItem.CreateInstance(item);
			i++;
		}

		// Adds blank cells to finish the last row. For example, 7 items leave 7 % 3 = 1, so 2
		// blanks are added for 9 cells.
		if (i % 3 != 0)
		{
			for (int j = 0; j < 3 - (i % 3); j++)
			{
				addCollectionItem.CreateInstance();
			}
		}

		collectionCamera.enabled = true;

		Vector3 targetPos = new Vector3(0f, 0f, 0f);

		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add("position", targetPos);
		tweenArgs.Add("easeType", iTween.EaseType.linear);
		tweenArgs.Add("time", 0.5f);
		tweenArgs.Add("isLocal", true);
		// The slide starts after a half-second delay and lasts half a second.
		tweenArgs.Add("delay", 0.5f);
		iTween.MoveTo(gameObject, tweenArgs);
	}

	public void Close()
	{
        MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_enter");
		MySingletonMonoBehaviour<GameManager>.Instance.CloseCollection();
		float height = gameObject.GetComponent<RectTransform>().rect.height;
		Vector3 targetPos = new Vector3(0f, height, 0f);

		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add("position", targetPos);
		tweenArgs.Add("easeType", iTween.EaseType.linear);
		tweenArgs.Add("time", 0.5f);
		tweenArgs.Add("isLocal", true);
		iTween.MoveTo(gameObject, tweenArgs);
	}

    public void ShowZoomView(Item item)
    {
        zoomView.Show(item);
    }
}
