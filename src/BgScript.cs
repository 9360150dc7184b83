/*
 * Scrolls the UI image's material texture sideways every frame, driven by the device's x-axis tilt
 * plus a constant Offest rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgScript : MonoBehaviour
{
    public float Offest;
    public Image BgMaterial;
    public float scrollSpeed = 0.5f;

    void Update()
    {
        BgMaterial.material.mainTextureOffset += Vector2.right * Input.acceleration.x * Time.deltaTime;
        BgMaterial.material.mainTextureOffset += Vector2.right * Offest * Time.deltaTime;
    }
}
