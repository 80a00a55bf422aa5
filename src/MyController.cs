/*
 * Runs a sequence of 2D scale animations. Each TargetStatus step scales x and y linearly toward a
 * target over actionVelocity seconds, snaps to the target, waits waitTime, then moves on. At the
 * end the sequence loops, stops, or destroys the object. Update drives timing, SetDeltaScale
 * computes each step's total change from the current scale, and StartAction, SetTargetStep and
 * NextStep let other code start the sequence or jump within it.
 */
using UnityEngine;

[System.Serializable]
public class TargetStatus
{
    /// <summary>
    /// The goal scale for the step. With holdStartingPosition, x and y are added to the step's
    /// starting scale, while z is always taken as is.
    /// </summary>
    public Vector3 targetVector = Vector3.one;

    /// <summary>
    /// Used as the step's duration in seconds; each frame adds deltaTime/actionVelocity of the
    /// total change.
    /// </summary>
    public float actionVelocity = 1.0f;

    /// <summary>
    /// The pause after reaching the target. Values of 0 or less become 0.01, so the step still
    /// advances on the next frame.
    /// </summary>
    public float waitTime;

    public bool holdStartingPosition;
}

public class MyController : MonoBehaviour
{
    [SerializeField]
    private float startWaitTime;

    [SerializeField]
    private bool startOnAwake;

    [SerializeField]
    private bool destroyOnActionEnd;

    [SerializeField]
    private bool loop;

    [SerializeField]
    private Vector3 startScale = Vector3.zero;

    [SerializeField]
    private TargetStatus[] targetStatus = new TargetStatus[1];

    private bool isActive;

    private Vector2 deltaScale;

    private Vector3 targetScale;

    private int actionStep;

    /// <summary>
    /// A value above zero means the current step has finished moving and is pausing.
    /// </summary>
    private float waitTime;

    private float passedTime;

	void Awake()
    {
        if(startOnAwake)
        {
            StartAction();
        }
    }

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        if(isActive)
        {
            // startWaitTime is used up directly, so the initial delay runs only once for this
            // component.
            if(startWaitTime > 0)
            {
                //スタート待機中
                startWaitTime -= Time.deltaTime;
            }
            else
            {
                var status = targetStatus[actionStep];
                var nextScale = transform.localScale;

                var deltaTime = Time.deltaTime;
                passedTime += deltaTime;

                // Movement per frame is capped at 0.2 s of progress. passedTime still uses the
                // uncapped value, so the step ends on time and the snap covers the gap.
                if(deltaTime > 0.2f)
                {
                    deltaTime = 0.2f;
                }

				// Example: scaling from (0,0) to (1,1) over 0.5 s at 0.02 s per frame adds
				// (0.04,0.04) each frame.
				var actionScale = deltaScale * (deltaTime / status.actionVelocity);
                nextScale += (Vector3)actionScale;

                if(waitTime > 0)
                {
                    //待機中は待機時間減らしてゼロ未満だったら次のステップに移行
                    waitTime -= deltaTime;

                    if(waitTime <= 0)
                    {
                        NextStep();
                    }
                }
                else if(passedTime > status.actionVelocity)
                {
                    // Reaching the duration starts the pause, which counts down on later frames.
                    waitTime = status.waitTime;
                    if(waitTime <= 0)
                    {
                        waitTime = 0.01f;
                    }

                    // Snapping to the step's target (relative to its start with holdStartingPosition)
                    // removes any overshoot from the per-frame steps.
                    transform.localScale = targetScale;
                }
                else
                {
                    transform.localScale = nextScale;
                }
            }
        }
    }

    void Initialize()
    {
        // With holdStartingPosition, the first step starts from the current scale instead of the
        // inspector startScale.
        if(targetStatus[actionStep].holdStartingPosition)
        {
            startScale = transform.localScale;
        }

        transform.localScale = startScale;
        SetDeltaScale();
    }

    void SetDeltaScale()
    {
        var target = (Vector2)targetStatus[actionStep].targetVector;
        passedTime = 0f;

        var current = (Vector2)transform.localScale;
        if(targetStatus[actionStep].holdStartingPosition)
        {
            // Relative step: current (1,1) with targetVector (0.5,0) gives target (1.5,1) and
            // deltaScale (0.5,0).
            target += current;
        }

        //移動量計算
        deltaScale = target - current;
        targetScale = new Vector3(target.x, target.y, targetStatus[actionStep].targetVector.z);
    }

    public bool GetIsActive()
    {
        return isActive;
    }
    
    /// <summary>
    /// Does nothing while running; otherwise it resets the scale and sets up the current step.
    /// </summary>
    public void StartAction()
    {
        if(!isActive)
        {
            Initialize();
            isActive = true;
        }
    }

    /// <summary>
    /// Jumps to a step from the current scale without resetting it, and activates even when
    /// stopped. step must be a valid index.
    /// </summary>
    public void SetTargetStep(int step)
    {
        isActive = true;
        waitTime = 0f;
        actionStep = step;
        
        SetDeltaScale();
    }

    public void NextStep()
    {
        waitTime = 0f;
        if(actionStep < targetStatus.Length - 1)
        {
            //最終ステップでなければ次のステップへ

            actionStep ++;
            SetDeltaScale();
        }
        else
        {
            if(loop)
            {
                //ループの場合は最初のステップへ
                actionStep = 0;
                SetDeltaScale();
            }
            else
            {
                //ループじゃない場合は破棄
                actionStep = 0;
                // A stopped sequence keeps its last scale. actionStep goes back to 0, so
                // StartAction replays from the first step.
                isActive = false;
                
                if(destroyOnActionEnd)
                {
                    Destroy(gameObject, 0f);
                }
            }
        }
    }
}
