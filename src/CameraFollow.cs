/*
 * Moves this object each frame toward a target by at most addScaleLimit units per axis, while
 * keeping its own z. The target is set in the inspector or, if that is empty, found by tag in
 * Start. Per-axis flags can freeze movement or allow only positive or only negative steps. The
 * object settles at the target position plus offsetPosition.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

  [SerializeField]
  private GameObject targetObject;
  public GameObject TargetObject {
    get { return targetObject; }
    set { targetObject = value; }
  }

  [SerializeField]
  private string targetTag = string.Empty;

  [SerializeField]
  private Vector2 offsetPosition = Vector2.zero;

  [SerializeField]
  private float addScaleLimit = 0.1f;

  [SerializeField]
  private bool freezePosition_X;

  [SerializeField]
  private bool freezePosition_Y;

  [SerializeField]
  private bool forwardOnly_X;

  [SerializeField]
  private bool forwardOnly_Y;

  [SerializeField]
  private bool backwardOnly_X;

  [SerializeField]
  private bool backwardOnly_Y;

  float zPosition;

  void Start () {

    // z is captured once and written back every frame, so following never changes depth.
    zPosition = transform.position.z;

    // ターゲットが設定されていない場合は、ターゲットをタグで探す
    if( null == targetObject) {
      if( targetTag != string.Empty) {
        targetObject = GameObject.FindWithTag(targetTag);
      }
    }
  }

  void Update () {

    if( null != targetObject) {

      var myPosition = transform.position;
      //オフセットのみ展開
      myPosition -= (Vector3)offsetPosition;

      var targetPosition = targetObject.transform.position - myPosition;

      // The clamp caps speed per frame, not per second. With a limit of 0.1 and the target 1 unit
      // away, it takes 10 frames to arrive.
      targetPosition.x = Mathf.Clamp(targetPosition.x, addScaleLimit * -1f, addScaleLimit);
      targetPosition.y = Mathf.Clamp(targetPosition.y, addScaleLimit * -1f, addScaleLimit);

      // forwardOnly takes precedence over backwardOnly when both are set on an axis.
      if( forwardOnly_X) {
        if( targetPosition.x < 0) {
          targetPosition.x = 0f;
        }
      }else if( backwardOnly_X) {
        if( targetPosition.x > 0) {
          targetPosition.x = 0f;
        }
      }

      if( forwardOnly_Y) {
        if( targetPosition.y < 0) {
          targetPosition.y = 0f;
        }
      }else if( backwardOnly_Y) {
        if( targetPosition.y > 0) {
          targetPosition.y = 0f;
        }
      }

      if( !freezePosition_X) {
        myPosition.x += targetPosition.x;
      }
      if( !freezePosition_Y) {
        myPosition.y += targetPosition.y;
      }

      myPosition.x += offsetPosition.x;
      myPosition.y += offsetPosition.y;
      // The saved z overrides any z the target or offset would bring in.
      myPosition.z = zPosition;
      transform.position = myPosition;
    }
  }
}
