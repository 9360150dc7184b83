/*
 * Applies the sorting layer name and order set in the inspector to this object's mesh, particle or
 * trail renderer on Start. Refresh can be called again after the fields change.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour
{

    public SortingLayerType type;
    public string sortingLayerName;
    public int sortingOrder;

    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    // set lai sorting layer
    public void Refresh()
    {
        // Each case needs the matching component on this GameObject; Particle finds the
        // ParticleSystem first and then the Renderer on that same object.
        switch (type)
        {
            case SortingLayerType.Mesh:
                GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                GetComponent<Renderer>().sortingOrder = sortingOrder;
                break;
            case SortingLayerType.Particle:
                GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
                break;
            case SortingLayerType.Trail:
                var trailRenderer = GetComponent<TrailRenderer>();
                trailRenderer.sortingLayerName = sortingLayerName;
                trailRenderer.sortingOrder = sortingOrder;
                break;
        }
    }


    /// <summary>
    /// Chooses which renderer Refresh updates.
    /// </summary>
    public enum SortingLayerType
    {
        Mesh,
        Particle,
        Trail
    }
}
