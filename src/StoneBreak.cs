/*
 * Debris for a broken brick: Awake records each child's start position and four launch forces, and
 * each enable plays the sound, resets the pieces, pushes them apart and recycles after five
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoneBreak : MonoBehaviour
{
    public List<Vector2> itemsPos;
    public List<Vector2> BreakForce;

    private int index = 0;

    void Awake()
    {
        foreach (Transform tem in transform)
        {
            itemsPos.Add(tem.localPosition);
        }
        BreakForce.Add(new Vector2(-50, 200));
        BreakForce.Add(new Vector2(50, 200));
        BreakForce.Add(new Vector2(50, 100));
        BreakForce.Add(new Vector2(-50, 100));
    }

    // Use this for initialization
    void OnEnable()
    {
        SoundController.Instance.PlaySound(SoundTypes.StoneBreak);
        index = 0;
        foreach (Transform tem in transform)
        {
            // Children are matched to forces by order, so at most four pieces are supported.
            tem.transform.localPosition = itemsPos[index];
            tem.GetComponent<Rigidbody2D>().AddForce(BreakForce[index]);
            index++;
        }
        Invoke("DisableObject", 5f);
    }

    void DisableObject()
    {
        gameObject.Recycle();
    }
}
