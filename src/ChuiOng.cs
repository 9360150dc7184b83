/*
 * While OngRa is false, a "Player" entering the trigger gets this component as Player.OngChui, and
 * leaving sets OngChui to null; child 0 is hidden on every enable.
 */
using UnityEngine;

public class ChuiOng : MonoBehaviour {

    public bool OngRa;
    public string Map;

    public bool OngNgang;

    void OnEnable()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!OngRa)
        {
            if (coll.tag == "Player")
            {
                Singleton<GameController>.Instance.Player.OngChui = this;
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (!OngRa)
        {
            if (coll.tag == "Player")
            {
                Singleton<GameController>.Instance.Player.OngChui=null;
            }
        }
    }
}
