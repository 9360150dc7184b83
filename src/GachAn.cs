/*
 * Component whose Start and Update are empty, so it adds no behavior.
 */
using UnityEngine;

public class GachAn : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
