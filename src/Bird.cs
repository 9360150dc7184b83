/*
 * A 2D enemy bird hovers without gravity until it enters an "Active" trigger, then gets pushed
 * left and falls under gravity. While alive, Update caps its rise and mirrors it toward its
 * horizontal motion. "MLimit" triggers reverse its x velocity, and KillMonster disables both
 * colliders, flips it and pops it upward. OnEnable undoes all of this so the object can be reused.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
	private Rigidbody2D _rigid;

	private bool Active;

	public Animator Ani;
	//内部值
	private bool isLive = true;

	private void Awake() {
		_rigid = GetComponent<Rigidbody2D>();
	}

	private void  OnEnable() {
		Ani.Play("BirdFly");
		Active = false;
		_rigid.gravityScale=0;
		// Forces y scale positive, undoing the upside-down flip from KillMonster.
		transform.localScale = new Vector3(transform.localScale.x,Mathf.Abs(transform.localScale.y),0);
		GetComponent<BoxCollider2D>().enabled=true;
		transform.GetChild(0).GetComponent<BoxCollider2D>().enabled=true;
		isLive = true;
	}

	private void  Update ()
	{
		if (!isLive)
		{
			return;
		}
		if (GetComponent<Rigidbody2D>().velocity.y>4f)
		{
			GetComponent<Rigidbody2D> ().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 4f);
		}
		// Zero x velocity counts as leftward, so the scale x becomes -1.
		if (GetComponent<Rigidbody2D> ().velocity.x > 0) {
			transform.localScale = new Vector3 (1f, 1f, 0);
		} else {
			transform.localScale = new Vector3 (-1f, 1f, 0);
		}
	}

	public void KillMonster()
	{
		if (isLive)
		{
			Ani.Stop ();
			isLive = false;
			GetComponent<BoxCollider2D> ().enabled = false;

			// Zeroing velocity first makes the upward 200 push give the same hop whatever the
			// prior motion.
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0, 200f));
			transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = false;
			transform.localScale = new Vector3 (transform.localScale.x, -transform.localScale.y, 0);

		}
	}

	private void OnTriggerEnter2D(Collider2D coll) {
		// Active makes the launch happen only once per enable.
		if (!Active && coll.tag == "Active") {
			Active = true;
			_rigid.velocity = Vector2.zero;
			_rigid.AddForce(new Vector2(-100,0));
			_rigid.gravityScale=1;

		}
		if (coll.tag == "MLimit") {
			//触碰到边界，速度反向
			_rigid.velocity = new Vector2 (-_rigid.velocity.x, _rigid.velocity.y);
		}
	}
}
