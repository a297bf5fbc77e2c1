/*
 * Copies an EdgeCollider2D's points into a serializable array and writes them back. Both methods
 * first fetch the collider from the same GameObject when none is assigned.
 */
using UnityEngine;

public class EdgeDetector : MonoBehaviour
{
	public EdgeCollider2D edge;
	public Points entries = new Points();

	[System.Serializable]
	public class Points
	{
		public Vector2[] pointList;
	}

	public void GetPoint()
	{
		if (edge == null)
		{
			edge = GetComponent<EdgeCollider2D>();
		}

		entries.pointList = edge.points;
	}

	public void SetPoint()
	{
		if (edge == null)
		{
			edge = GetComponent<EdgeCollider2D>();
		}

		edge.points= entries.pointList;
	}
}
