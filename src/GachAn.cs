using UnityEngine;

public class GachAn : MonoBehaviour
{

    public GachAn()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
