/*
 * Builds a queue of sloped sections from transforms passed to AddNode, each running across the top
 * edge of the transform from its left corner to its right corner, using 40 marker transforms
 * reused in a ring. UpdateTarget sets this object's y to the line through the first section's end
 * points at its current x, then smooths Target toward that position. Once x reaches the section's
 * end, the section is removed. UpdateTarget does nothing until AddNode has been called at least
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraTarget : MonoBehaviour
{

    public static CameraTarget Instance;

    private struct Section
    {
        public Transform Start;
        public Transform End;
    }

    private List<Section> SectionList;
    private Transform[] nodeList;
    private int curAddIndex;
    private int curIndex;
    private Vector3 node1;
    private Vector3 node2;

    public float SmoothTime;
    public float SmoothMaxSpeed;

    [HideInInspector]
    public Vector3 Target;
    private bool doUpdate;
    Vector3 traj = Vector3.zero;

    void Awake()
    {
        Instance = this;
        SectionList = new List<Section>();
        // There are forty markers: the existing first child plus copies of it. Each AddNode takes
        // two, so after 20 sections the ring wraps and older markers are reparented.
        nodeList = new Transform[40];
        nodeList[0] = transform.GetChild(0);
        for (int i = 1; i < nodeList.Length; i++)
        {
            nodeList[i] = Instantiate(transform.GetChild(0).gameObject).transform;
        }
        curAddIndex = 0;
        curIndex = 0;
        doUpdate = false;
    }

    public void AddNode(Transform t)
    {
        Quaternion curTRot = t.rotation;
        // Rotation is zeroed so the corners are placed on the unrotated shape. The markers are
        // parented, so they turn with it when the rotation is restored at the end.
        t.rotation = Quaternion.Euler(0, 0, 0);
        // This is the top-left corner for a unit shape scaled by localScale: position (10, 2) with
        // scale (4, 1) gives (8, 2.5).
        float px = t.position.x - t.localScale.x / 2;
        float py = t.position.y + t.localScale.y / 2;
        nodeList[curAddIndex].SetParent(t);
        nodeList[curAddIndex].position = new Vector2(px, py);
        Transform startNode = nodeList[curAddIndex];
        curAddIndex++;
        if (curAddIndex >= nodeList.Length)
        {
            curAddIndex = 0;
        }

        px = t.position.x + t.localScale.x / 2;
        py = t.position.y + t.localScale.y / 2;
        nodeList[curAddIndex].SetParent(t);
        nodeList[curAddIndex].position = new Vector2(px, py);
        Transform endNode = nodeList[curAddIndex];
        curAddIndex++;
        if (curAddIndex >= nodeList.Length)
        {
            curAddIndex = 0;
        }
        SectionList.Add(new Section() { Start = startNode, End = endNode });
        t.transform.rotation = curTRot;
        doUpdate = true;
    }

    public void UpdateTarget()
    {
        if (!doUpdate)
        {
            return;
        }
        node1 = SectionList[0].Start.position;
        node2 = SectionList[0].End.position;

        Vector3 targetPos = transform.position;
        // This is linear interpolation along the section: with node1 (0, 0), node2 (10, 5) and x =
        // 4, y becomes 2.
        targetPos.y = node1.y + (node2.y - node1.y) / (node2.x - node1.x) * (targetPos.x - node1.x);
        transform.position = targetPos;

        // traj carries SmoothDamp's velocity between frames, so Target eases toward the raw
        // position rather than jumping to it.
        Target = Vector3.SmoothDamp(Target, transform.position, ref traj, SmoothTime, SmoothMaxSpeed, Time.deltaTime);

        // The section is dropped once x passes its end; with none left, updating waits for the
        // next AddNode.
        if (transform.position.x >= node2.x)
        {
            SectionList.RemoveAt(0);
            doUpdate = SectionList.Count > 0;
        }
    }
}
