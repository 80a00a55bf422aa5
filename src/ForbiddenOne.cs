/*
 * Watches every play for one sealed item. When each item in a fixed run of consecutive indices has
 * more copies than the target item, a dialog announces the unlock. Closing the dialog forces a
 * capsule for the target through Device.CreateCapsule. The run and the target are set in Start
 * according to the app type.
 */
using UnityEngine;

public class ForbiddenOne : MonoBehaviour
{
    [SerializeField]
    private Device device;

    [SerializeField]
    private MyDialog myDialog;

    private int startIndex = 30;

    private int targetIndex = 35;

    private int length = 5;

    void Start()
    {
        MySingletonMonoBehaviour<GameManager>.Instance.SetPlayedCallback(CheckComplete);


        if (MySingletonMonoBehaviour<GameManager>.Instance.GetAppType() == AppType.Noroi)
        {
            startIndex = 8;
            targetIndex = 51;
            length = 4;
        }
        else
        {
            startIndex = 30;
            targetIndex = 35;
            length = 5;
        }
    }

    void Update()
    {

    }

    public void CheckComplete(int index)
    {
        int completeValue = 0;

        int qty = device.GetItem(targetIndex).HaveQty;

        // For example, with start 30 and length 5, items 30–34 must each beat item 35's count.
        // GetItem clamps, so any out-of-range index reads the last item.
        for(int i = startIndex; i < startIndex + length; i++)
        {
            if (device.GetItem(i).HaveQty > qty)
            {
                completeValue++;
            }
        }

        if (completeValue == length)
        {
            myDialog.Show("全てのアイテムが揃いました！封印されしものが解放されます！！！", CreateCapsule, DialogType.OK_ONLY);
        }
    }

    public void CreateCapsule(bool result)
    {
        // The target index is passed on as a list position, and false requests a normal item
        // capsule instead of an ad.
        device.CreateCapsule(targetIndex, false);
    }
}
