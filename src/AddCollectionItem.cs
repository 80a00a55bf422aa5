/*
 * Builds and clears a grid of cells under this transform. Each item gets a clone of the serialized
 * cell prefab, and blank RectTransform objects pad the layout. Every created object is tracked so
 * that DestroyInstance can remove them all together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CollectionManager's grid: a cell for each item, blank padding cells, and the removal of them all.
/// </summary>
public class AddCollectionItem : MonoBehaviour
{
    [SerializeField]
    private CollectionItem collectionItem;

    private List<GameObject> instances = new List<GameObject>();

    public void CreateInstance(Item item)
    {
        CollectionItem cell = Instantiate(collectionItem, transform);
        // Cell names are one-based: an item with ItemIndex 0 is named "CollectionItem1".
        cell.name = "CollectionItem" + (item.ItemIndex + 1);
        cell.Show(item.IsFirstLook, item);
        cell.GetComponent<ClickHandler>().AddClickHandler(clicked => cell.ZoomIn());
        instances.Add(cell.gameObject);
    }

    public void CreateInstance()
    {
        GameObject blank = new GameObject("Blank", typeof(RectTransform));
        blank.transform.SetParent(transform, false);
        instances.Add(blank);
    }

    public void DestroyInstance()
    {
        foreach (GameObject instance in instances)
        {
            Destroy(instance);
        }
        instances.Clear();
    }
}
