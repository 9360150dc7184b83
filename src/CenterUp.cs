/*
 * Active tweens the object up 0.56 local units in 0.2 s with DOTween, then recycles it.
 */
using UnityEngine;
using DG.Tweening;
public class CenterUp : MonoBehaviour {

    public void Active()
    {
        transform.DOLocalMoveY(transform.localPosition.y + 0.56f, 0.2f).OnComplete(()=>
        {
            gameObject.Recycle();
        });
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        // Anything tagged "C" it touches while rising is recycled, and coin-up and 100-point
        // score-up effects are created at its position.
        if (other.tag=="C")
        {
            Singleton<GameData>.Instance.CreateCoinUp(other.transform.position);
            Singleton<GameData>.Instance.CreateScoreUp(other.transform.position, 100, true);
            other.Recycle();
        }
    }
    
}
