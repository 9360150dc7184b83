/*
 * Registers itself as the static instance on Awake, then deactivates its object.
 */
using UnityEngine;

public class TienProtect : MonoBehaviour
{
    public static TienProtect Instance;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }
}
