/*
 * Destroys this object, or its parent when parentDestroy is set. ExitAnimation does it at once and
 * SetLifeTime after a delay.
 */
using UnityEngine;

public class MyDestroyOnActionEnd : MonoBehaviour
{
  [SerializeField]
  private bool parentDestroy;

  // Use this for initialization
  void Start ()
  {
  }

  // Update is called once per frame
  void Update ()
  {
  }

  public void ExitAnimation()
  {
    DestroyObject();
  }

  public void SetLifeTime(float lifeTime)
  {
    // Invoke finds the method by its name string, so renaming DestroyObject breaks this.
    Invoke("DestroyObject", lifeTime);
  }

  private void DestroyObject()
  {
    if(parentDestroy)
    {
      Destroy(transform.parent.gameObject);
    }
    else
    {
      Destroy(transform.gameObject);
    }
  }
}
