/*
 * A cloud that follows the player's x along the top of the camera view. Every ThrowTime seconds it
 * drops a Monster1 or Monster2 facing the player, up to MaxMonster active at once. KillMay stops
 * the throwing. Update then drops the cloud at 5 units per second and switches it off 1 unit below
 * the view.
 */
using UnityEngine;

public class May : MonoBehaviour
{
    public bool _live;
    public int MaxMonster = 3;
    public float ThrowTime = 3f;

    void OnEnable()
    {
        _live = true;
        CancelInvoke("ThrowMonster");
        // The timer restarts on each enable, first firing after ThrowTime seconds.
        InvokeRepeating("ThrowMonster", ThrowTime, ThrowTime);
    }

    void OnDisable()
    {
        CancelInvoke("ThrowMonster");
    }

    void Update()
    {
        var cam = Camera.main;
        var camPos = cam.transform.position;
        var pos = transform.position;
        if (!_live)
        {
            pos.y -= 5f * Time.deltaTime;
            transform.position = pos;
            if (pos.y < camPos.y - cam.orthographicSize - 1f)
            {
                gameObject.SetActive(false);
            }
            return;
        }
        // This is half the view width minus a 0.5 margin. With size 3.2 at 16:9, that is about
        // 5.19.
        var halfWidth = cam.orthographicSize * cam.aspect - 0.5f;
        // Moves a fraction of the gap each frame, deltaTime times 2, so the cloud eases toward the
        // player.
        var x = Mathf.Lerp(pos.x, Singleton<GameController>.Instance.Player.transform.position.x, Time.deltaTime * 2f);
        if (x < camPos.x - halfWidth)
        {
            x = camPos.x - halfWidth;
        }
        else if (x > camPos.x + halfWidth)
        {
            x = camPos.x + halfWidth;
        }
        // The height is fixed 0.8 below the top of the view.
        transform.position = new Vector3(x, camPos.y + cam.orthographicSize - 0.8f, pos.z);
    }

    public void ThrowMonster()
    {
        var data = Singleton<GameData>.Instance;
        var player = Singleton<GameController>.Instance.Player;
        // Destroyed or inactive monsters are pruned before counting against MaxMonster.
        data.MonsterMay.RemoveAll(m => m == null || !m.activeSelf);
        if (!_live || !player.isPlaying || data.MonsterMay.Count >= MaxMonster)
        {
            return;
        }
        var go = (Random.Range(0, 2) == 0 ? data.Monster1 : data.Monster2).Spawn(transform.position);
        go.transform.SetParent(data.transform);
        var monster = go.GetComponent<Monster>();
        monster.isMay = true;
        monster.IsActive = true;
        // Only a player to the right flips the monster to face right. Otherwise the prefab's own
        // speed and facing are kept.
        if (player.transform.position.x > transform.position.x)
        {
            monster.MoveSpeed.x = Mathf.Abs(monster.MoveSpeed.x);
            monster.Animation.localScale = data.ScaleRight;
        }
        data.MonsterMay.Add(go);
    }

    public void KillMay()
    {
        if (_live)
        {
            _live = false;
            CancelInvoke("ThrowMonster");
        }
    }
}
