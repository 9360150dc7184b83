/*
 * Each enable schedules Destroy, which recycles the object after TimeDelay seconds.
 */
using UnityEngine;

public class DestroyParticle : MonoBehaviour {

    public float TimeDelay;

    void OnEnable()
    {
        Invoke("Destroy", TimeDelay);

       
    }
    void Destroy()
    {
        this.gameObject.Recycle();
    }
}
