/*
 * Makes a box that starts invisible, as a trigger on the Monster layer. ShowBox turns it into
 * solid Ground showing Stone3Sprite, plays "Up" and spawns a reward chosen by Type.
 */
using UnityEngine;

public class HiddenBox : MonoBehaviour
{
    public int Type;
    public bool IsShowed;

    private void OnEnable()
    {
        IsShowed = false;
        GetComponent<BoxCollider2D>().isTrigger = true;
        transform.GetComponentInChildren<SpriteRenderer>().sprite = null;
        gameObject.layer = LayerMask.NameToLayer("Monster");
    }

    public void ShowBox()
    {
        // Works once per enable, because OnEnable clears IsShowed when a pooled box is reused.
        if (IsShowed)
            return;
        gameObject.layer = LayerMask.NameToLayer("Ground");
        IsShowed = true;
        GetComponent<BoxCollider2D>().isTrigger = false;
        transform.GetComponentInChildren<SpriteRenderer>().sprite = Singleton<GameData>.Instance.Stone3Sprite;
        transform.GetComponentInChildren<Animator>().Play("Up");
        // Type 2 gives a coin, 1 a mushroom of type 2 and 3 a Sao; other values spawn nothing.
        if (Type == 2)
        {
            Singleton<GameData>.Instance.CreateCoinUp(transform.position);
        }
        else if (Type == 1)
        {
            Singleton<GameData>.Instance.CreateMushroom(transform.position, 2);
        }
        else if (Type == 3)
        {
			Singleton<GameData>.Instance.CreateSao(transform.position,3);
        }
    }
}
