using UnityEngine;

/// <summary>
/// Hieu ung khi go vo
/// </summary>
public class EffectBrick : MonoBehaviour
{

    void OnEnable()
    {
        Invoke("HideObject", 2);
    }

    void HideObject()
    {
        gameObject.Recycle();
    }

}
