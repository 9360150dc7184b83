/*
 * At Start, applies SortLayerName and SortLayerIndex to the MeshRenderer on this object and on
 * every descendant present at that moment, so a nested mesh hierarchy draws in one sorting layer.
 */
using UnityEngine;
public class ChangeSortLayer : MonoBehaviour
{

    public string SortLayerName;
    public int SortLayerIndex;
    void Start()
    {
        MeshRenderer ren = this.GetComponent<MeshRenderer>();
        if (ren != null)
        {
            ren.sortingLayerName = SortLayerName;
            ren.sortingOrder = SortLayerIndex;
        }
        Change(this.transform);
    }

    /// <summary>
    /// Depth-first recursion; objects without a MeshRenderer are skipped, but their children are
    /// still visited.
    /// </summary>
    void Change(Transform trans)
    {
        foreach (Transform item in trans)
        {
            MeshRenderer ren = item.GetComponent<MeshRenderer>();
            if (ren != null)
            {
                ren.sortingLayerName = SortLayerName;
                ren.sortingOrder = SortLayerIndex;
            }
            Change(item);
        }
    }
}
