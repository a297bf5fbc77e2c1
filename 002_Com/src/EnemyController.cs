/*
 * Enemy that dies by being crushed or shot. Each kill plays its animation, then either dies or
 * falls back to the base Action when that kind of death is disabled. Dying disables the colliders,
 * raises EnemyDead with a tag, BonusCoin and the kill type, and sets _isDead so later hits are
 * ignored. OnEnable resets this state, so a re-enabled enemy starts alive.
 */
using UnityEngine;

public class EnemyController : StaticObjectController
{
	public enum DeadType { Crush, Shot }
	/// <summary>
	/// These values go to the animator's "State" integer: Idle is 0, Crush 1, Die 2, Attack 3,
	/// OneShot 4, and the explicit numbers fix the rest.
	/// </summary>
	public enum Status { Idle_Down = -1, Idle, Crush, Die , Attack ,OneShot ,Stay = 9, Active = 10 ,Intro = 11 }

	public Transform CenterPivot;
	public Animator MainAnimator;
	public Collider2D[] Colliders;

	public int BonusCoin;

	public bool CanCrush = true;
	public bool CanShot = true;

	protected bool _isDead;
	/// <summary>
	/// Empty means the GameObject tag is reported; a set value replaces the tag for the next death
	/// only.
	/// </summary>
	protected string _temporaryTag = string.Empty;

	public event Delegates.TagWithCoinValue EnemyDead;

	public void Crush()
	{
		if (_isDead)
		{
			return;
		}

		// The crush animation plays even when CanCrush is false, and then Action runs instead of
		// death.
		PlayAnimation(EnemyController.Status.Crush);

		if (CanCrush)
		{
			Dead(DeadType.Crush);
		}
		else
		{
			Action();
		}
	}

	public void Shot()
	{
		if (_isDead)
		{
			return;
		}

		PlayAnimation(EnemyController.Status.Die);

		if (CanShot)
		{
			Dead(DeadType.Shot);
		}
		else
		{
			Action();
		}
	}

	public override bool DieNow()
	{
		if (_isDead)
		{
			return true;
		}

		// Crush is tried before shot. The method returns true even when only Action runs.
		if (CanCrush)
		{
			Crush();
		}
		else if (CanShot)
		{
			Shot();
		}
		else
		{
			Action();
		}

		return true;
	}

	protected void Dead(DeadType Type)
	{
		// Colliders go off before the event is raised, so the body stops taking hits while dying.
		SetCollidersEnabled(false);

		if(_temporaryTag==string.Empty)
		{
			EnemyDeadCall(tag, BonusCoin, Type);
		}
		else
		{
			EnemyDeadCall(_temporaryTag, BonusCoin, Type) ;
			_temporaryTag = string.Empty;
		}

		_isDead = true;
	}

	protected void EnemyDeadCall(string TagName, int BonusCoin, DeadType Type)
	{
		// With no subscribers only a warning is logged; colliders stay disabled and _isDead is
		// still set.
		if (EnemyDead != null)
		{
			EnemyDead(TagName, BonusCoin, Type);
		}
		else
		{
			Debug.LogWarning("Enemy Dead Bug");
		}
	}

	protected void PlayAnimation(Status State)
	{
		MainAnimator.SetInteger("State", (int)State);
	}

	protected void PlayAnimation(int State)
	{
		MainAnimator.SetInteger("State", State);
	}

	protected void SetCollidersEnabled(bool Value)
	{
		for (int i = 0; i < Colliders.Length; i++)
		{
			Colliders[i].enabled = Value;
		}
	}

	public void SetTemporaryTag(string TagName)
	{
		_temporaryTag = TagName;
	}

	public Vector2 GetPostion()
	{
		return CenterPivot.position;
	}

	/// <summary>
	/// Virtual so that subclasses can add their own reset after this one.
	/// </summary>
	protected virtual void OnEnable()
	{
		SetCollidersEnabled( true);
		PlayAnimation(Status.Idle);
		_temporaryTag = string.Empty;
		_isDead = false;
	}
}
