/*
 * Enemy that waits until it is within ActiveDistance of world x=0 and then calls Action every
 * frame. While alive it moves left with a vertical speed taken from HeightCurve, and it
 * deactivates itself once _timer passes 1. Once dead it sinks straight down. OnEnable clears the
 * activation flag and the timer for reuse.
 */
using UnityEngine;

public class MovableEnemyController : EnemyController
{
	public Rigidbody2D MainRigidBody;
	public AnimationCurve HeightCurve;

	public float ActiveDistance = 16f;
	public float MovementSpeed = 20f;
	public float LocomotionTime = 2f;

	private bool _enabled;
	private float _timer;

	private void Update()
	{
		if(_enabled)
		{
			Action();
		}
		else
		{
			_enabled = CheckMove();
		}
	}

	private bool CheckMove()
	{
		// Only the absolute world x is compared, so at the default of 16 an enemy at x=20 keeps
		// waiting.
		if(Mathf.Abs(transform.position.x)<ActiveDistance)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public override void Action()
	{
		if (_isDead)
		{
			transform.Translate(Vector2.down * Time.deltaTime * MovementSpeed);
			_timer += Time.deltaTime / LocomotionTime;
		}
		else
		{
			if (_timer > 1)
			{
				SetCollidersEnabled(false);
				gameObject.SetActive(false);
			}
			else
			{
				_timer += Time.deltaTime / LocomotionTime;
				// _timer reaches 1 after LocomotionTime seconds (2 by default). The horizontal
				// speed stays at −MovementSpeed, and the vertical speed is the curve value times
				// MovementSpeed.
				transform.Translate(new Vector2(MovementSpeed * -1 , HeightCurve.Evaluate(_timer)*MovementSpeed)*Time.deltaTime);
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		_enabled = false;
		_timer = 0;
		_isDead = false;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		// Drawn at the world origin because activation is measured from x=0.
		Gizmos.DrawWireSphere(Vector3.zero, ActiveDistance);
	}
}
