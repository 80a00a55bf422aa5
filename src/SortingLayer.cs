/*
 * Applies a chosen sorting layer and order to every Renderer on the object, both at Awake and
 * whenever the values are edited in the Inspector, including in edit mode. The setters store the
 * value and push it to all renderers at once.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour {

    [SerializeField]
    [SortingLayerAttribute]
    private string layerName = "Default";
	
    [SerializeField]
    private int orderInLayer = 0;
     
    private void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    private void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName
    {
        get
        {
            return layerName;
        }
        set
        {
            layerName = value;
            foreach (var renderer in GetComponents<Renderer>())
                renderer.sortingLayerName = layerName;
        }
    }

    public int OrderInLayer
    {
        get
        {
            return orderInLayer;
        }
        set
        {
            orderInLayer = value;
            foreach (var renderer in GetComponents<Renderer>())
                renderer.sortingOrder = orderInLayer;
        }
    }
}
 
/// <summary>
/// Marker attribute with no members, applied to layerName above.
/// </summary>
class SortingLayerAttribute : PropertyAttribute
{

}
