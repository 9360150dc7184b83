/*
 * Drives a 2D platformer character. Update checks ground contact and reads the keyboard and the
 * on-screen button flags each frame, then calls the jump, move and attack methods. FixedUpdate
 * blends horizontal velocity toward a target speed and picks the animation clip. Trigger contacts
 * are dispatched by collider tag to collect items, grow, stomp or be hurt by enemies, or start the
 * two end-of-level tween sequences. Damage is handled in steps: BatTu ignores it, isProtected
 * blocks it while the player flashes, a big player shrinks and a small one loses a life.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour {

    /// <summary>
    /// Set when StartChuiOng begins; ButtonDownDown will not start it again while this is true.
    /// </summary>
    public bool DangChuiDong;

    public Material PlayerMaterial;

    /// <summary>
    /// While true, KillPlayer returns at once and several enemy tags are killed on contact. The
    /// "Sao" pickup sets it; NhapNhaySao, ResetPlayer and HideProtect clear it.
    /// </summary>
    public bool BatTu;
    /// <summary>
    /// Must be non-null before StartChuiOng runs, because that method and ChuiOng read its
    /// transform, OngNgang and Map.
    /// </summary>
    public ChuiOng OngChui;

    /// <summary>
    /// Assigned to _aniTrans.localScale to face a direction; Attack reads the sign of x to aim the
    /// bullet.
    /// </summary>
    public Vector2 PlayerScaleLeft = new Vector3(-1, 1, 1);
    public Vector2 PlayerScaleRight = new Vector3(1, 1, 1);
    /// <summary>
    /// Layers the ground circle cast in Update counts as floor.
    /// </summary>
    public LayerMask LayerMask;
    public Transform Trans;
    public Transform GroundCheck;

    /// <summary>
    /// Gates Attack. A mushroom grants it when the player is already big; shrinking or falling off
    /// clears it.
    /// </summary>
    public bool CanAttack;

    public Transform Contain;

    public GameObject SmallCheck;

    public GameObject BigCheck;

    public GameObject Protect;

    public bool isProtected;

    /// <summary>
    /// True for the small form. KillPlayer costs a life only when this is true; otherwise it
    /// shrinks the player.
    /// </summary>
    public bool IsChild;

    public Vector2 _moveForce = new Vector2(30f, 0f);
    /// <summary>
    /// Applied as a one-off force on a ground jump, and at 1.1 times on the air jump.
    /// </summary>
    public Vector2 _jumpForce = new Vector2(0f, 800f);
    /// <summary>
    /// Added on every call to HigherJump while Space is held, until _jumpTime reaches 0.28.
    /// </summary>
    public Vector2 _jumpHigherForce = new Vector2(0f, 28f);
    /// <summary>
    /// Divisor that scales how far the walk clip is advanced per frame.
    /// </summary>
    private float _maxMoveX = 10f;
    private float _moveSpeed = 10f;
    /// <summary>
    /// Target horizontal speed; LimitVelocityMove lerps toward plus or minus this value.
    /// </summary>
    private float _runSpeed = 5f;

    public bool IsMoveLeft;

    public bool IsMoveRight;

    public bool isWin;

    public bool isPlaying;

    public Rigidbody2D _rigd;
    public Animator _ani;
    public Transform _aniTrans;
    /// <summary>
    /// Scratch vector several methods use to build a velocity before assigning it to _rigd.
    /// LimitVelocityMove rebuilds both components each physics step.
    /// </summary>
    private Vector2 _velocity;
    /// <summary>
    /// Held-jump time used so far. A ground jump resets it to 0, and a head hit sets it to 10 so no
    /// more boost is added.
    /// </summary>
    private float _jumpTime;
    /// <summary>
    /// Direction chosen by input (-1, 0 or 1), multiplied by _runSpeed to get the target x speed.
    /// </summary>
    private float _normalizedHorizontalSpeed;
    private PhysicsMaterial2D pMaterial;
    public bool _isGrounded;
    /// <summary>
    /// Set by a ground jump and cleared by HitDone; "S1" contacts act only while it is true.
    /// </summary>
    public bool _canBreak;
    /// <summary>
    /// Allows one air jump after a ground jump. _doublejump, once set, stops HigherJump from adding
    /// boost.
    /// </summary>
    private bool _candoublejump;
    private bool _doublejump;
    /// <summary>
    /// True for 0.3 s after a direction reversal on the ground; Move plays no walk or stand clip
    /// while it holds.
    /// </summary>
    private bool isDrift;
    private bool _isMove;
    private bool _isAttack;
    public bool _canmove;
    /// <summary>
    /// Firework bursts fired so far; InitPhaoHoa stops repeating when it reaches 2.
    /// </summary>
    private int count;

    /// <summary>
    /// Caches the transform and Rigidbody2D before Start and before any physics step reads _rigd.
    /// </summary>
    void Awake(){
        Trans = transform;
        _rigd = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Forces the small form, then deactivates the object, so the player stays hidden until
    /// something reactivates it.
    /// </summary>
    void Start() {
        SetChild();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        // No ground check or input while not playing, and none after a win.
        if (!isPlaying) return;
        if (isWin) return;
        // Any collider on LayerMask within a 0.16 radius of GroundCheck counts as standing on
        // ground.
        _isGrounded = Physics2D.CircleCast(GroundCheck.position, 0.16f, Vector2.zero, 10, LayerMask);
        // The press frame starts the jump; held-boost force is added only on later frames while
        // Space stays down.
        if (Input.GetKeyDown(KeyCode.Space)) {
            Jump();
        } else if (Input.GetKey(KeyCode.Space)) {
            HigherJump();
        }
        // Keyboard keys and button flags are combined; left wins when both directions are held.
        if (Input.GetKey(KeyCode.LeftArrow) || IsMoveLeft) {
            _normalizedHorizontalSpeed = -1;
            MoveLeft();
        } else if (Input.GetKey(KeyCode.RightArrow) || IsMoveRight) {
            _normalizedHorizontalSpeed = 1;
            MoveRight();
        } else {
            EndMove();
        }
        if (Input.GetKeyDown(KeyCode.LeftControl)) {
            Attack();
        }
    }

    void FixedUpdate() {
        LimitVelocityMove();
    }

    void LimitVelocityMove() {
        if (!isPlaying) return;
        // With a 0.02 s fixed step, t is 0.16, so from rest toward 5 the x speed becomes 0.8 after
        // one step and closes 16% of the remaining gap each step.
        _velocity.x = Mathf.Lerp(_rigd.velocity.x, _normalizedHorizontalSpeed * _runSpeed, Time.fixedDeltaTime * 8f);
        // Move can overwrite _velocity (its stand branch copies _rigd with x zeroed), so y is read
        // afterwards and the assignment uses whatever x Move left.
        Move();
        _velocity.y = _rigd.velocity.y;
        _rigd.velocity = _velocity;
    }

    /// <summary>
    /// Acts only on the first frame without direction input after moving. It cuts x speed to a
    /// third (6 becomes 2) and then sets the target to zero.
    /// </summary>
    public void EndMove() {
        if (_isMove) {
            _isMove = false;
            _velocity.x = _rigd.velocity.x / 3;
            _velocity.y = _rigd.velocity.y;
            _rigd.velocity = _velocity;
            _normalizedHorizontalSpeed = 0;
        }
    }

    public void Move() {
        if (!isPlaying) return;
        if (!_isGrounded) {
            // Vertical speeds between -0.1 and 0.01 keep whatever clip is already playing.
            if (_rigd.velocity.y > 0.01f) _ani.Play("jump_up");
            else if (_rigd.velocity.y < -0.1f) _ani.Play("jump_down");
        } else {
            if (Mathf.Abs(_rigd.velocity.x) >= 0.5f && !isDrift) {
                _ani.Play("walk");
                // Advances the walk clip further at higher speed. At vx 5 and a 0.02 s frame it
                // adds 0.1/10 = 0.01 s.
                _ani.Update(Mathf.Abs(_rigd.velocity.x * Time.deltaTime) / _maxMoveX);
            } else if (!isDrift && !_isMove&&!_isAttack) {
                _ani.Play("stand");
                _velocity = _rigd.velocity;
                _velocity.x = 0;
                _rigd.velocity = _velocity;
            } else if(!isDrift && !_isAttack){
                _ani.Play("stand");
            }
        }
    }

    public void MoveLeft() {
        // GameController can forbid moving left; the target speed is then zeroed and the method
        // returns without turning.
        if (!Singleton<GameController>.Instance.CheckCanMoveLeft()) {
            _normalizedHorizontalSpeed = 0f;
            return;
        }
        _isMove = true;
        _velocity.x -= Time.deltaTime * _moveSpeed;
        // Reversal check: pressing left on the ground while still moving right faster than 2 plays
        // the drift clip.
        if (_rigd.velocity.x > 2f && _isGrounded) {
            _ani.Play("drift");
            StartDrift();
        }
        _aniTrans.localScale = PlayerScaleLeft;
    }

    /// <summary>
    /// Unlike MoveLeft, this does no movement-permission check.
    /// </summary>
    public void MoveRight() {
        _isMove = true;
        _velocity.x += Time.deltaTime * _moveSpeed;
        if (_rigd.velocity.x < -2f && _isGrounded) {
            _ani.Play("drift");
            StartDrift();
        }
        _aniTrans.localScale = PlayerScaleRight;
    }

    public void Jump() {
        if (_isGrounded) {
            SoundController.Instance.PlaySound(SoundTypes.SmallJump);
            _canBreak = true;
            _doublejump = false;
            _candoublejump = true;
            _jumpTime = 0;
            // Vertical speed is cleared before the force is added, so every ground jump rises the
            // same height.
            _rigd.velocity = new Vector2(_rigd.velocity.x, 0);
            _rigd.AddForce(_jumpForce);
        } else if (_candoublejump && _jumpTime < Time.deltaTime * 5f) {
            SoundController.Instance.PlaySound(SoundTypes.SmallJump);
            _doublejump = true;
            _velocity = _rigd.velocity;
            _velocity.y = 0;
            _rigd.velocity = _velocity;
            _rigd.AddForce(_jumpForce * 1.1f);
            _candoublejump = false;
        }
    }

    public void HigherJump() {
        // Each call adds fixedDeltaTime; at 0.02 s the boost stops after 14 calls (0.28 / 0.02). A
        // double jump or a head hit (_jumpTime = 10) ends it at once.
        if (_jumpTime < 0.28f && !_doublejump) {
            _jumpTime += Time.fixedDeltaTime;
            _rigd.AddForce(_jumpHigherForce);
        }
    }

    private void StartDrift() {
        isDrift = true;
        // Invoke finds the method by its name string, so renaming CancelDrift silently breaks the
        // reset. Each reversal schedules its own cancel.
        Invoke("CancelDrift", 0.3f);
    }

    private void CancelDrift() {
        isDrift = false;
    }

    /// <summary>
    /// Dispatches on the other collider's tag, and nothing happens after a win. Several branches
    /// share a stomp test: the player is falling and its y is no lower than 0.28 below the other
    /// object's y.
    /// </summary>
    void OnTriggerEnter2D(Collider2D c) {
        if (isWin) return;
        if (c.tag == "C") {
            
            Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, 100, true);
            c.Recycle();
        } else if (c.tag == "S1") {
            // Acts only while _canBreak is true. It ends the held boost, stops the player and
            // tells the Box on the parent.
            if (_canBreak) {
                _jumpTime = 10;
                _rigd.velocity = Vector2.zero;
                c.transform.parent.GetComponent<Box>().PlayerHeaderHit();
            }
        } else if (c.tag == "MR") {
            Mushroom s = c.GetComponent<Mushroom>();
            // A moving mushroom that is not type 2 grows a small player or gives a big one
            // CanAttack. Type 2 adds a life instead. A non-moving one gives nothing.
            if (s._isMove&&s.Type!=2) {
                Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, 1000, false);
                SoundController.Instance.PlaySound(SoundTypes.Mushroom);
                if(IsChild)
                    SetBig();
                else
                    CanAttack = true;
            }else if (s._isMove && s.Type == 2) {
                SoundController.Instance.PlaySound(SoundTypes.Mushroom);
                Singleton<GameData>.Instance.CreateTextUp(c.transform.position, "u");
                Singleton<GameController>.Instance.Life++;
                Singleton<GameController>.Instance.SetLife();
            }
            c.Recycle();

        } else if (c.tag == "Bottom") {
            // Falling out skips KillPlayer, so BatTu and protection give no cover. It always costs
            // a life and resets the form flags to small.
            SoundController.Instance.PlaySound(SoundTypes.PlayerFal);
            IsChild = true;
            CanAttack = false;
            isProtected = false;
            Singleton<GameController>.Instance.Life--;
            Singleton<GameController>.Instance.SetLife();
            Singleton<GameController>.Instance.GameBoard.SetGameover();
            this.ResetPlayer();
        } else if(c.tag == "Keo"){
            KillPlayer();
        } else if (c.tag == "Boss"|| c.tag == "BossBullet") {
            KillPlayer();
        }else if (c.tag == "Mons") {
            // With BatTu the monster dies by BulletKillMonster from any direction.
            if (BatTu) {
                Monster killmons = c.GetComponent<Monster>();
                killmons.BulletKillMonster();
            } else {
                // Example: monster at y 1.0 and a falling player at y 0.8 passes, because 0.8 >=
                // 0.72.
                if (_rigd.velocity.y < 0 && transform.position.y >= c.transform.position.y - 0.28f) {
                    Monster killmons = c.GetComponent<Monster>();
                    killmons.MonsterDie();
                    // MonsterDie is still called first; if the monster has CanKill false, the
                    // stomp hurts the player.
                    if (killmons.CanKill) {
                        SmallJump(100);
                    } else {
                        print("vaoday");
                        KillPlayer();
                    }
                } else if (c.GetComponent<Monster>().CanAttack) {
                    KillPlayer();
                }
            }
        }else if (c.tag == "EnemyBullet2") {
            // While BatTu is set, both enemy bullet tags are ignored entirely: no kill and no
            // harm.
            if (!BatTu) {
                if (_rigd.velocity.y < 0 && transform.position.y >= c.transform.position.y - 0.28f) {
                    c.GetComponent<EnemyBullet2>().KillEnemyBullet();
                    SmallJump(100);
                } else {
                    KillPlayer();
                }
            }
        } else if (c.tag == "EnemyBullet") {
            if (!BatTu) {
                if (_rigd.velocity.y < 0 && transform.position.y >= c.transform.position.y - 0.28f) {
                    c.GetComponent<EnemyBullet>().KillEnemyBullet();
                    SmallJump(100);
                } else {
                    KillPlayer();
                }
            }
        } else if (c.tag == "Bird") {
            if (BatTu) {
                Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, Singleton<GameData>.Instance.Bird1Score, false);
                c.GetComponent<Bird>().KillMonster();
                return;
            }
            if (_rigd.velocity.y < 0 && transform.position.y >= c.transform.position.y - 0.28f) {
                c.GetComponent<Bird>().KillMonster();
                SmallJump(100);
            } else {
                KillPlayer();
            }
        } else if (c.tag == "Sao") {
            Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, 1000, false);
            c.Recycle();
            // Restarts star flashing from the beginning; ShowProtect(10) selects NhapNhaySao.
            BatTu = true;
            StopCoroutine("NhapNhaySao");
            ShowProtect(10);
        } else if (c.tag == "HideBox") {
            // The box is revealed only when the player is rising and is at least 0.28 below the
            // box's position.
            if (_rigd.velocity.y > 0) {
                if (transform.position.y <= c.transform.position.y - 0.28f) {
                    c.GetComponent<HiddenBox>().ShowBox();
                }
            }
        } else if (c.tag == "Bird2") {
            if (BatTu) {
                Monster killmons = c.GetComponent<Monster>();
                killmons.MonsterDie();
                return;
            }
            if (_rigd.velocity.y < 0 && transform.position.y >= c.transform.position.y - 0.28f) {
                c.GetComponent<Bird2>().KillMonsterByHit();
                // Stomping this enemy gives a larger bounce (300 instead of 100).
                SmallJump(300);
            } else {
                KillPlayer();
            }
        } else if (c.tag == "Fire") {
            if (!BatTu) {
                KillPlayer();
            }
        } else if (c.tag == "Finish") {
            // The slide down the pole runs at 3 units per second, so starting 6 units above Finish
            // takes 2 s. Gravity is off during the slide and set to 3 afterwards. The player then
            // walks 6.5 units past Finish in 3 s, fireworks start, and ShowWin runs 2 s later.
            if (!isWin) {
                SoundController.Instance.PlaySound(SoundTypes.Flagpole);
                SoundController.Instance.PlaySound(SoundTypes.GameComplete);
                isWin = true;
                SetDiem(c);
                Singleton<GameController>.Instance.ActiveControl(false);
                c.GetComponent<Animator>().Play("FlagDown");
                _velocity.x = 0;
                _rigd.velocity = _velocity;
                _rigd.gravityScale = 0;
                _ani.Play("jump_down");
                Singleton<GameController>.Instance.QuaMan = true;
                transform.DOMove(new Vector3(transform.position.x, Singleton<GameData>.Instance.Finish.position.y + 0.5f), (transform.position.y - Singleton<GameData>.Instance.Finish.transform.position.y) / 3).SetEase(Ease.Linear).OnComplete(() => {
                    isPlaying = false;
                    _rigd.gravityScale = 3;
                    _ani.Play("walk");
                    transform.DOMoveX(Singleton<GameData>.Instance.Finish.transform.position.x + 6.5f, 3f).SetEase(Ease.Linear).OnComplete(() => {
                        _rigd.velocity = Vector2.zero;
                        _ani.Play("stand");
                        CreatePhapHoa();
                        Singleton<GameController>.Instance.CheckSaveTrollMap();
                        Invoke("ShowWin", 2f);
                    });
                });
            }
        } else if (c.tag == "Key") {
            // Stops play at once, pans the camera 3 units, walks the player 5 units in 3 s and
            // then advances the game state.
            if (!isWin) {
                isPlaying = false;
                isWin = true;
                _velocity.x = 0;
                _rigd.velocity = _velocity;
                _ani.Play("walk");
                Singleton<GameController>.Instance.ActiveControl(false);
                Camera.main.transform.DOMoveX(Camera.main.transform.position.x + 3, 1);
                transform.DOMoveX(transform.position.x + 5f, 3f).SetEase(Ease.Linear).OnComplete(() => {
                    _ani.Play("stand");
                    _rigd.velocity = Vector2.zero;
                    Singleton<GameController>.Instance.NextState();
                });
            }
        }else if (c.tag == "Fish") {
            // Only height is checked here, not falling speed. Contact from below hurts only while
            // the fish is _live.
            if (transform.position.y >= c.transform.position.y - 0.28f) {
                c.GetComponent<Fish>().KillMonster();
            } else if (c.GetComponent<Fish>()._live) {
                KillPlayer();
            }
        }else if(c.tag == "BayChong") {
            KillPlayer();
        }else if (c.tag == "May") {
            // Same height rule as "Fish", but it uses the May component on the collider's parent.
            if (transform.position.y >= c.transform.position.y - 0.28f) {
                c.transform.parent.GetComponent<May>().KillMay();
                SmallJump(100);
            } else if (c.transform.parent.GetComponent<May>()._live) {
                KillPlayer();
            }
        }
    }

    private void CreatePhapHoa() {
        count = 0;
        // First burst after 1 s, then one per second.
        InvokeRepeating("InitPhaoHoa", 1, 1);
    }

    public void InitPhaoHoa() {
        SoundController.Instance.PlaySound(SoundTypes.Firework);
        count++;
        for (var i = 0; i < 10; i++) {
            Vector2 postemp;
            // Integer Random.Range excludes its upper bound, so x offsets run from -7.00 to 2.99
            // and y offsets from 3.00 to 5.99 around the player.
            postemp.x = transform.position.x + Random.Range(-700, 300) / 100f;
            postemp.y = transform.position.y + Random.Range(300, 600) / 100f;
            Singleton<GameData>.Instance.Firework.Spawn(postemp);
        }
        if (count == 2) CancelInvoke("InitPhaoHoa");
    }

    void SetDiem(Collider2D c) {
        // Splits the height of the nested "Coll/Coll" sprite into 7 bands. A sprite 7 tall gives
        // bands of 1, so a player 4.5 above the flag's position scores 1000.
        var distance = c.transform.FindChild("Coll").FindChild("Coll").GetComponent<SpriteRenderer>().bounds.size.y / 7;
        var tong = transform.position.y - c.transform.position.y;
        int totalScore = 0;
        if (tong > distance * 6)
            totalScore = 5000;
        else if (tong > distance * 5)
            totalScore = 2000;
        else if (tong > distance * 4)
            totalScore = 1000;
        else if (tong > distance * 3)
            totalScore = 600;
        else if (tong > distance * 2)
            totalScore = 400;
        else if (tong > distance)
            totalScore = 200;
        else
            totalScore = 100;
        // Remaining game time is added to Score; the band score is only passed to CreateScoreUp.
        Singleton<GameController>.Instance.Score += TimeCountDown.Instance.GameTime;
        Singleton<GameData>.Instance.CreateScoreUp(c.transform.position, totalScore, false);
    }

    public void ShowWin() {
        Singleton<GameController>.Instance.GameBoard.SetComplete(true);
    }

    public void SmallJump(int luc = 100) {
        // The coroutine waits for the next physics step, then clears velocity and pushes up with
        // force luc.
        StartCoroutine(SetSmallJump(luc));
    }

    public IEnumerator SetSmallJump(int luc) {
        yield return new WaitForFixedUpdate();
        _rigd.velocity = Vector2.zero;
        _rigd.AddForce(new Vector2(0, luc));
    }
    public void StompJump()
    {
        _rigd.velocity = Vector2.zero;
        _rigd.AddForce(new Vector2(0, 100));
    }

    /// <summary>
    /// Ends both the breaking ability and the air jump, and cancels any upward speed.
    /// </summary>
    public void HitDone() {
        _canBreak = false;
        _candoublejump = false;
        _velocity = _rigd.velocity;
        _velocity.y = 0;
        _rigd.velocity = _velocity;
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.collider.tag == "BarUpDown") {
            // Parenting to the bar makes the player ride it; OnCollisionExit2D detaches it again.
            transform.SetParent(coll.transform);
        }
    }

    void OnCollisionExit2D(Collision2D coll) {
        if (coll.collider.tag == "BarUpDown") {
            transform.SetParent(null);
        }
    }

    public void Attack() {
        if (!CanAttack) return;
        // At most two bullets at a time; each PlayerBullet removes itself from Dans when disabled.
        if (Singleton<GameController>.Instance.Dans.Count < 2) {
            _isAttack = true;
            _ani.Play("attack");
            SoundController.Instance.PlaySound(SoundTypes.Fire);
            var dan = Singleton<GameData>.Instance.PlayerBullet.Spawn(transform.position + Vector3.up * 0.45f).transform;
            Singleton<GameController>.Instance.Dans.Add(dan.gameObject);
            dan.SetParent(Singleton<GameController>.Instance.transform);
            dan.localScale = new Vector3(0.55f, 0.55f);
            var rigd = dan.GetComponent<Rigidbody2D>();
            // The bullet inherits the player's velocity, then gets (±300, 200) force in the facing
            // direction.
            rigd.velocity = _rigd.velocity;
            rigd.AddForce(_aniTrans.localScale.x>0 ? new Vector2(300, 200) : new Vector2(-300, 200));
            // _isAttack stays true for 0.1 s, which keeps Move from playing the stand clip and
            // stopping the body.
            StartCoroutine(EndAttack());
        }
    }

    public IEnumerator EndAttack() {
        yield return new WaitForSeconds(.1f);
        _isAttack = false;
    }

    public void KillPlayer() {
        if (BatTu) return;
        if (isProtected==false) {
            // Big to small: a short flashing protection, the small form and loss of attack. Small
            // while unprotected: death, a lost life and the game-over board.
            if (!IsChild) {
                ShowProtect(2);
                SetChild();
                IsChild = true;
                CanAttack = false;
            } else {
                ResetPlayer();
                _ani.Play("die");
                SoundController.Instance.PlaySound(SoundTypes.PlayerDie);
                Singleton<GameController>.Instance.Life--;
                Singleton<GameController>.Instance.SetLife();
                Singleton<GameController>.Instance.GameBoard.SetGameover();
            }
        }
    }

    public void SetChild() {
        GetComponent<Animator>().Play("PlayerSmall");
        IsChild = true;
        // SmallCheck and BigCheck are always switched as a pair, so only one is active.
        SmallCheck.SetActive(true);
        BigCheck.SetActive(false);
    }

    public void SetBig() {
        IsChild = false;
        GetComponent<Animator>().Play("PlayerBig");
        SmallCheck.SetActive(false);
        BigCheck.SetActive(true);
    }

    public void ButtonDownDown() {
        // A pipe starts only if one is assigned, it is not open, no entry is already running and
        // the player is grounded.
        if (OngChui != null && !OngChui.OngRa && !DangChuiDong && _isGrounded) {
            StartChuiOng();
        }
    }

    public void ButtonLeftEnter() {
        IsMoveLeft = true;
    }

    public void ButtonRightEnter() {
        IsMoveRight = true;
    }

    public void ButtonLeftUp() {
        IsMoveLeft = false;
    }

    public void ButtonRightUp() {
        IsMoveRight = false;
    }

    public void StartChuiOng() {
        SoundController.Instance.PlaySound(SoundTypes.Pipe);
        Singleton<GameController>.Instance.ChuiVao = true;
        Singleton<GameController>.Instance.ActiveControl(false);
        // Gravity, both check objects and the controls are off for the whole entry.
        _rigd.gravityScale = 0;
        BigCheck.SetActive(false);
        SmallCheck.SetActive(false);
        DangChuiDong = true;
        Singleton<GameController>.Instance.QuaMan = true;
        transform.DOMoveX(OngChui.transform.position.x, 0.3f);
        // A vertical pipe sinks the player 1.5 units; a horizontal (OngNgang) one walks it 0.56
        // units. Both take 1 s and then call ChuiOng.
        if (!OngChui.OngNgang) {
            transform.DOMoveY(transform.position.y - 1.5f, 1f).SetEase(Ease.Linear).OnComplete(ChuiOng);
        } else {
            _ani.Play("walk");
            transform.DOMoveX(transform.position.x + .56f, 1f).SetEase(Ease.Linear).OnComplete(ChuiOng);
        }
    }

    void ChuiOng() {
        // A map name without "_" only sets ChuiRa.
        if (!OngChui.Map.Contains("_")) {
            Singleton<GameController>.Instance.ChuiRa = true;
        }
            Singleton<GameController>.Instance.MapVao = OngChui.Map;
        if (Singleton<GameController>.Instance.MapVao.Contains("_")) {
            // Example: "level3_2" becomes "3_2", giving CurState 3 and CurLevel 2. Convert.ToInt32
            // throws if either part is not a number.
            var actualname = Singleton<GameController>.Instance.MapVao.Replace("level", string.Empty);
            var datas = actualname.Split(new char[] { '_' });
            Singleton<GameController>.Instance.CurState = System.Convert.ToInt32(datas[0]);
            Singleton<GameController>.Instance.CurLevel = System.Convert.ToInt32(datas[1]);
        }
        Singleton<GameController>.Instance.CreateNewLevel();
        
    }

    public void ResetPlayer() {
        TienProtect.Instance.gameObject.SetActive(false);
        // The coroutines were started by name, so string StopCoroutine can stop them here.
        StopCoroutine("NhapNhaySao");
        StopCoroutine("NhapNhayThuNho");
        _aniTrans.GetComponent<SpriteRenderer>().color = Color.white;
        BatTu = false;
    }

    public void ShowProtect(int time = 2) {
        isProtected = true;
        // Only 10 chooses the star flash; any other value runs the short flash, whose length is
        // fixed.
        if (time == 10)
            StartCoroutine("NhapNhaySao");
        else
            StartCoroutine("NhapNhayThuNho");
    }

    IEnumerator NhapNhaySao() {
        TienProtect.Instance.gameObject.SetActive(true);
        // time sums the waited intervals, so it tracks roughly the elapsed seconds. The effect
        // ends near 10.
        var time = Time.deltaTime;
        int count = 5;
        bool isRed = false;
        while (true) {
            _aniTrans.GetComponent<SpriteRenderer>().color = isRed ? Color.red : Color.white;
            isRed = !isRed;
            if (time >= 10) {
                _aniTrans.GetComponent<SpriteRenderer>().color = Color.white;
                isProtected = false;
                BatTu = false;
                TienProtect.Instance.gameObject.SetActive(false);
                yield break;
            }
            // Up to 8 s each step waits five frames (0.1 s at 0.02). After that the wait grows one
            // frame per step, so the flashing slows before it ends.
            if (time <=8) {
                yield return new WaitForSeconds(Time.deltaTime*5f);
                time += Time.deltaTime*5f;
            }
            else {
                yield return new WaitForSeconds(Time.deltaTime * count);
                time += Time.deltaTime * count;
                count++;
            }
        }
        
    }

    IEnumerator NhapNhayThuNho() {
        var time = Time.deltaTime;
        bool isRed = false;
        while (true) {
            // Flickers between half-transparent and opaque. At 0.02 s frames, time rises 0.1 per
            // 0.1 s wait, reaching 2 after about 20 toggles.
            _aniTrans.GetComponent<SpriteRenderer>().color = isRed ? new Color(1,1,1,.5f) : Color.white;
            isRed = !isRed;
            time += Time.deltaTime*5f;
            if (time >= 2) {
                _aniTrans.GetComponent<SpriteRenderer>().color = Color.white;
                isProtected = false;
                yield break;
            }
            yield return new WaitForSeconds(Time.deltaTime * 5f);
        }
    }

    public void HideProtect() {
        isProtected = false;
        // Clears both protection flags and hides the Protect object but leaves any flashing
        // coroutine running.
        Protect.SetActive(false);
        BatTu = false;
    }
    public void TimeOut() {
        BigCheck.SetActive(false);
        SmallCheck.SetActive(false);
        Singleton<GameController>.Instance.ActiveControl(false);
    }

    public void LoxoJump() {
        // Fixed 425 bounce. Marking it a double jump blocks both the held boost and another air
        // jump.
        _rigd.velocity = Vector2.zero;
        _candoublejump = false;
        _doublejump = true;
        _rigd.AddForce(new Vector2(0, 425));
    }
}
