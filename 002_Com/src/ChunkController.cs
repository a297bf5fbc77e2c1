/*
 * Moves one level chunk left at a speed shared with the generator and manages the pooled objects
 * placed in it. Initializing parents static and dynamic objects over several frames. It reports
 * the static object tagged "Finish" through FindEndPoint and keeps it as the chunk's end point.
 * After all objects are placed, Update waits for that end point to pass the shared start point. It
 * then detaches and hides the children one per frame, deactivates itself and raises DestroyEvent.
 * SetDefaultValue must run before FixedUpdate reads the speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChunkController : MonoBehaviour
{
    /// <summary>
    /// Limits SetName to one firing per assigned name; setting NameChunk clears it.
    /// </summary>
    private bool Calling;
    private ChunkControllerValue _refDefaultValue;
    private Rigidbody2D _refRigidbody;
    private Transform _refEndPoint;
    private bool _inMove;

    public string NameChunk
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
            Calling = false;
        }
    }

    public event Delegates.StringValue SetName;
    public event Delegates.NoneValue DestroyEvent;
    public event Delegates.TransformValue FindEndPoint;

    private void Start()
    {
        _refRigidbody = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // Velocity is rewritten every physics step from the shared value, so a speed change in the
        // generator reaches every chunk at once.
        _refRigidbody.velocity = Vector2.left * _refDefaultValue.speed;
        checkDebug();
    }

    private void Update()
    {
        if (_inMove)
        {
            // The end point moves left with the chunk; once its x is below the start point's x,
            // the chunk is recycled. _inMove is cleared first so this runs only once.
            if (_refDefaultValue.startPoint.transform.position.x > _refEndPoint.position.x)
            {
                _inMove = false;
                StopAllCoroutines();
                StartCoroutine(RemoveAllChild());
            }
        }
    }

    private void CheckDismiss()
    {
        if (_refDefaultValue.startPoint.transform.position.x > _refEndPoint.position.x)
        {
            CancelInvoke();
            StopAllCoroutines();
            StartCoroutine(RemoveAllChild());
        }
    }

    private void checkDebug()
    {
        if (!Calling)
        {
            // Fires the first time the chunk's origin passes x = -12 after it was named.
            if (transform.position.x < -12)
            {
                Calling = true;
                if (SetName != null)
                {
                    SetName(this.NameChunk);
                }
            }
        }
    }

    public void Activating(Vector2 pos, Transform LastEndPoint)
    {
        // Stops end-point checks until Initializing has placed the new children and their end
        // point.
        _inMove = false;
        transform.position = pos;
        gameObject.SetActive(true);
    }


    public void Initializing(ObjectProperty[] StaticProperties, GameObject[] StaticObjects, ObjectProperty[] DynamicProperties, GameObject[] DynamicObjects)
    {
        StartCoroutine(InitializingChild(StaticProperties, StaticObjects, DynamicProperties, DynamicObjects));
    }

    private IEnumerator InitializingChild(ObjectProperty[] StaticProperties, GameObject[] StaticObjects, ObjectProperty[] DynamicProperties, GameObject[] DynamicObjects)
    {
        int CountAllObject;
        int StaticCount = 0;
        int DynamicCount = 0;
        int index = 0;

        // The loop count comes from the longer list. While statics remain, each pass places
        // static[i] and dynamic[i]. After that, the else branch and the block below each place one
        // dynamic, two per pass. Example with 2 statics and 5 dynamics: passes place s0,d0 / s1,d1
        // / d2,d3 / d4, then the loop exits.
        if (DynamicObjects.Length > StaticObjects.Length)
        {
            CountAllObject = DynamicObjects.Length;
        }
        else
        {
            CountAllObject = StaticObjects.Length;
        }

        while (CountAllObject >= 0)
        {
            
            if (StaticObjects.Length > index)
            {
                StaticObjects[index].SetActive(true);
                StaticObjects[index].transform.SetParent(transform);
                StaticObjects[index].GetComponent<ObjectController>().SetProperty(StaticProperties[index]);
                if (StaticProperties[index].Tag == "Finish")
                {
                    // The generator treats this transform as the position where the next chunk
                    // starts.
                    FindEndPoint(StaticObjects[index].transform);
                    _refEndPoint = StaticObjects[index].transform;
                }
            }
            else if (DynamicObjects.Length > index)
            {
                DynamicObjects[index].SetActive(true);
                DynamicObjects[index].transform.SetParent(transform);
                DynamicObjects[index].GetComponent<ObjectController>().SetProperty(DynamicProperties[index]);
                index++;
                CountAllObject--;
            }

            if (DynamicObjects.Length > index)
            {
                DynamicObjects[index].SetActive(true);
                DynamicObjects[index].transform.SetParent(transform);
                DynamicObjects[index].GetComponent<ObjectController>().SetProperty(DynamicProperties[index]);
            }
            index++;
            CountAllObject--;
            yield return new WaitForEndOfFrame();
        }

        // Checks start only after every child is placed, so the end point is recorded before
        // Update compares against it.
        _inMove = true;
        for (int i = 0; i < DynamicObjects.Length; i++)
        {
            // Dynamic objects tagged "BoxCollider" are registered with CameraTarget.
            if (DynamicObjects[i].tag == "BoxCollider")
            {
                CameraTarget.Instance.AddNode(DynamicObjects[i].transform);
            }
        }
    }

    private IEnumerator RemoveAllChild()
    {
        while (transform.childCount > 0)
        {
            // Unparenting removes child 0 from the list, so taking index 0 each frame walks
            // through every child, one per frame.
            Transform tempChild = transform.GetChild(0);
            tempChild.SetParent(null);
            tempChild.gameObject.SetActive(false);
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
        // Raised after the chunk is inactive; the generator answers by spawning another chunk.
        DestroyEvent();
    }

    public void SetDefaultValue(ChunkControllerValue Value)
    {
        _refDefaultValue = Value;
    }
}
