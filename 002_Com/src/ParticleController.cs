/*
 * Plays a particle effect and, once the system and its children have finished, puts it back under
 * its original parent and deactivates it. Awake records that home parent. The placement methods
 * activate the effect and either set its position or attach it to a target, and Update checks each
 * frame whether it has ended.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	private Transform _refPrevParent;
	private ParticleSystem _refParticle;

	private void Awake()
	{
		_refParticle = GetComponent<ParticleSystem>();
		_refPrevParent = transform.parent;
	}

	private void Update()
	{
		// Passing true includes child particle systems in the check.
		if (!_refParticle.IsAlive(true))
		{
			if (_refPrevParent != transform.parent)
			{
				transform.SetParent(_refPrevParent);
			}

			gameObject.SetActive(false);
		}
	}

	private void CheckState()
	{
		if (!_refParticle.IsAlive(true))
		{
			CancelInvoke();

			gameObject.SetActive(false);

			if (_refPrevParent != transform.parent)
			{
				transform.SetParent(_refPrevParent);
			}
		}
	}

	public void TakeManualParticle()
	{
		// Requests are ignored while an Invoke is pending on this behaviour.
		if (IsInvoking())
		{
			return;
		}

		gameObject.SetActive(true);
	}

	public void SetPostion(Vector3 Pos)
	{
		if (IsInvoking())
		{
			return;
		}

		gameObject.SetActive(true);
		transform.position = Pos;

	}

	public void SetTarget(Transform Target)
	{
		if (IsInvoking())
		{
			return;
		}

		gameObject.SetActive(true);
		// Zeroing the local position puts the effect on the target, and it then follows the
		// target.
		transform.SetParent(Target);
		transform.localPosition = Vector3.zero;
	}

	public void SetTarget(Transform Parent, Vector3 Postion)
	{
		if (IsInvoking())
		{
			return;
		}

		gameObject.SetActive(true);
		// The position is set before parenting, and SetParent keeps the world position by default,
		// so the effect starts at Postion and then moves with Parent.
		transform.position = Postion;
		transform.SetParent(Parent);
	}

}
