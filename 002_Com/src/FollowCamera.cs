/*
 * Each physics step, moves this object toward the target in x and y. It steps by the distance
 * times factorVelocity times the frame time, then lerps by speed toward that point plus offset.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public GameObject target;
    public Vector3 offset;

    private Vector3 targetPos;
    private float interpVelocity;
    public float speed = 0.25f;
    public float factorVelocity = 5f;
    void Start()
    {
        targetPos = transform.position;
    }

    void FixedUpdate()
    {
        if (target)
        {
            Vector3 posNoZ = transform.position;
            // Copying the target's z makes the direction flat, so depth changes only through
            // offset.
            posNoZ.z = target.transform.position.z;

            Vector3 targetDirection = (target.transform.position - posNoZ);

            interpVelocity = targetDirection.magnitude * factorVelocity;

            targetPos = transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime);

            transform.position = Vector3.Lerp(transform.position, targetPos + offset, speed);
        }
    }
}
