// Stand-in for the touch-control asset's button (ETCButton); written for this project.
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
    public bool activated = true;
    public UnityAction onDown, onPressed, onUp;

    public void Press()
    {
        if (activated && onDown != null) onDown();
    }

    public void Hold()
    {
        if (activated && onPressed != null) onPressed();
    }

    public void Release()
    {
        if (activated && onUp != null) onUp();
    }
}
