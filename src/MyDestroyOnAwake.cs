using UnityEngine;

public class MyDestroyOnAwake : MonoBehaviour
{
	[SerializeField]
	private string[] objectNames = new string[1];

	void Awake()
	{
		foreach(var name in objectNames)
		{
			// Empty entries are skipped; Find returns only active objects, one per name.
			if(name != string.Empty)
			{
				var obj = GameObject.Find(name);
				if(obj != null)
				{
					Destroy(obj);
				}
			}
		}
	}

  // Use this for initialization
  void Start ()
  {
  }
  
  // Update is called once per frame
  void Update ()
  {
  }
}
