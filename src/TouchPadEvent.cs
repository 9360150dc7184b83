using UnityEngine;

public class TouchPadEvent : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Touch2()
    {
        print("Type = " + UnityEngine.Random.Range(0, 10));
    }

    public void Touch(string type)
    {
        print("Type = " + type + "-" + UnityEngine.Random.Range(0, 10));
    }
}
