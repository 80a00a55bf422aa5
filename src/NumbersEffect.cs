/*
 * Shows a floating text popup that drifts up 2 units while fading in and then out, and destroys
 * its own GameObject when the fade-out completes.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class NumbersEffect : MonoBehaviour
{
	private TextMeshProUGUI textMeshPro;
	/// <summary>
	/// The sequence tweens this field and SetAlpha copies it onto the text on every update.
	/// </summary>
	private float alpha;

	private void Awake ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		textMeshPro = gameObject.GetComponent<TextMeshProUGUI>();
		textMeshPro.alpha = 0f;
        // Relative move, so the popup rises 2 units from wherever it was spawned.
        this.transform.DOMove(new Vector3(0f, 2f, 0f), 1.5f)
            .SetRelative(true)
            .SetEase(Ease.OutQuart);

		alpha = 0f;
		var sequence = DOTween.Sequence();
        sequence.Append(
            DOTween.To(() => alpha, num => alpha = num, 1f, 0.5f)
                    .SetEase(Ease.Linear)
                    .OnUpdate(SetAlpha)
            );
        sequence.Append(
            DOTween.To(() => alpha, num => alpha = num, 0f, 0.5f)
                    .SetEase(Ease.Linear)
                    .OnUpdate(SetAlpha)
                    .OnComplete(DestroyObject)
                    .SetDelay(0.5f)
            );
    }

	// Update is called once per frame
	void Update ()
	{
		
	}

	private void SetAlpha()
	{
		this.textMeshPro.alpha = alpha;
	}

	private void DestroyObject()
	{
		GameObject.Destroy(this.gameObject, 0);
	}
}
