using UnityEngine;

public class UpDown : MonoBehaviour
{
    // Use this for initialization
    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
    }

    public virtual void S()
    {
        transform.GetChild(0).localScale = new Vector3(1, 1, 1);
    }

    public virtual void E()
    {
        transform.GetChild(0).localScale = new Vector3(-1, -1, 1);
    }
}
