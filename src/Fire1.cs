using UnityEngine;

public class Fire1 : UpDown
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
