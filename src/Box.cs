/*
 * Base component whose Start, Update and PlayerHeaderHit are empty virtual hooks for subclasses.
 */
using UnityEngine;
public class Box : MonoBehaviour
{
    public virtual void Start()
    {}

    public virtual void Update()
    {}

    public virtual void PlayerHeaderHit()
    {}
}
