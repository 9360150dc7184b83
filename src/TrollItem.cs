/*
 * Component holding one inspector-set integer, Open.
 */
using UnityEngine;

public class TrollItem : MonoBehaviour {
    public int Open;
}
