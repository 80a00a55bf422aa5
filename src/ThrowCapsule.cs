/*
 * A capsule sprite that lands on a grid cell given by UmaManager and is then handed to the
 * manager's _Uma as a target. Throw(Point) puts the capsule straight at its cell. Throw() tweens
 * it there from where it stands, or destroys it when GetCreateGridPosition returns null. In both
 * cases SetPosition runs one second later to add the target. Destroy tells the manager to free the
 * cell before it removes the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ThrowCapsule : MonoBehaviour
{
    [SerializeField]
    Sprite[] sprites;

    SpriteRenderer spriteRenderer;

    Point gridPosition;

    bool updateSortingOrder;

    public void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Length-1. An empty array would throw.
        spriteRenderer.sprite = sprites[Random.Range(0, sprites.Length)];

        spriteRenderer.sortingOrder = 500;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (updateSortingOrder)
        {
            // During the last part of the flight, the sorting order is recomputed each frame from
            // the current y position.
            spriteRenderer.sortingOrder = MySingletonMonoBehaviour<UmaManager>.Instance.SortingOrder(transform.position.y);
        }
    }

    public void Throw(Point gridPosition)
    {
        // カプセルを投げ込む

        this.gridPosition = gridPosition;

        float fixedTime = 1.0f;

        Vector2 createPosition = MySingletonMonoBehaviour<UmaManager>.Instance.GetCreatePosition(gridPosition);

        // Random.value lies in 0..1, so the tilt lies between -30 and +30 degrees. For example,
        // 0.25 gives -15.
        float rotAngle = Random.value * 60.0f - 30.0f;

        // カプセルの初期位置に移動
        transform.position = createPosition;

        // 拡大
        transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);

        // 回転
        transform.Rotate(new Vector3(0.0f, 0.0f, rotAngle));

        // ソーティングオーダーの変更
        spriteRenderer.sortingOrder = MySingletonMonoBehaviour<UmaManager>.Instance.SortingOrder(transform.position.y);

        Invoke("SetPosition", fixedTime);
    }


    public void Throw()
    {
        // カプセルを投げ込む

        gridPosition = MySingletonMonoBehaviour<UmaManager>.Instance.GetCreateGridPosition();

        if (gridPosition != null)
        {

            float fixedTime = 1.0f;

            Vector2 createPosition = MySingletonMonoBehaviour<UmaManager>.Instance.GetCreatePosition(gridPosition);

            Vector2 direction = createPosition - (Vector2)transform.position;

            // The bounce point lies 0.5 units past the landing point along the throw line. A throw
            // from (0,0) to (2,0) bounces to (2.5,0). That move starts at 0.7 seconds, when the
            // first one ends.
            Vector2 createPositionBounce = createPosition + direction.normalized * 0.5f;

            float rotAngle = Random.value * 60.0f - 30.0f;

            // カプセルの初期位置に移動(バウンドしている表現)
            transform.DOMove(createPosition, fixedTime * 0.7f).SetEase(Ease.OutBack);

            // 拡大
            transform.DOScale(new Vector3(0.5f, 0.5f, 1.0f), fixedTime).SetEase(Ease.Linear);

            // カプセルの初期位置から少し移動(バウンドしている表現)
            transform.DOMove(createPositionBounce, fixedTime * 0.3f).SetEase(Ease.OutBack).SetDelay(fixedTime * 0.7f);

            // 回転
            transform.DORotate(new Vector3(0.0f, 0.0f, rotAngle), fixedTime).SetEase(Ease.Linear);

            // ソーティングオーダーの更新開始時間
            Invoke("SetUpdateSortingOrder", fixedTime * 0.7f);

            // 位置情報を更新する
            Invoke("SetPosition", fixedTime);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void SetUpdateSortingOrder()
    {
        updateSortingOrder = true;
    }

    void SetPosition()
    {
        updateSortingOrder = false;

        MySingletonMonoBehaviour<UmaManager>.Instance._Uma.AddTarget(this);
    }

    public void Destroy()
    {
        MySingletonMonoBehaviour<UmaManager>.Instance.DestroyCapsule(gridPosition);

        Destroy(gameObject);
    }

}
