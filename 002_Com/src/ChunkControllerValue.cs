/*
 * Serializable settings holding a float speed and a start Transform.
 */
using UnityEngine;

[System.Serializable]
public class ChunkControllerValue
{
    public float speed;
    public Transform startPoint;
}
