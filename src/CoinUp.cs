/*
 * EndAnimation recycles the whole object it sits on.
 */
using UnityEngine;

public class CoinUp : MonoBehaviour
{

    public void EndAnimation()
    {
        this.gameObject.Recycle();
    }

}
