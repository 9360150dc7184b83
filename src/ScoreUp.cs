/*
 * Floating score text: placed 0.28 above the given point, it rises 1 unit in 0.3 s, drops back 0.3
 * units in another 0.3 s, then recycles itself.
 */
using DG.Tweening;
using UnityEngine;

public class ScoreUp : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<MeshRenderer>().sortingOrder = 4;
    }

    public void Init(Vector2 pos, string text)
    {
        pos.y = pos.y + 0.28f;
        GetComponent<TextMesh>().text = text;
        transform.position = pos;
        transform.DOMoveY(pos.y + 1, 0.3f).OnComplete(() => {
            transform.DOMoveY(pos.y + 0.7f, 0.3f).OnComplete(() => { gameObject.Recycle(); });
        });
    }
}
