using UnityEngine;

/// <summary>
/// Copies the grandparent's width once at Start; later resizes are not followed.
/// </summary>
public class WidthFitParent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // 親の親の幅を取得
        float widthSize = transform.parent.parent.GetComponent<RectTransform>().rect.width;
        // 取得した幅をそのまま設定
        gameObject.GetComponent<UnityEngine.UI.LayoutElement>().minWidth = widthSize;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
