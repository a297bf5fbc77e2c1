/*
 * Holds layout data for each object in a chunk and a component listing a chunk's static and
 * dynamic objects, which the generator reads to fetch pooled objects by Tag and configure them.
 */
using UnityEngine;


[System.Serializable]
public class ObjectProperty
{
    public Sprite Sprite;
    public int Order;
    public Vector3 Position = Vector3.zero;
    public Vector3 Scale = Vector3.zero;
    /// <summary>
    /// The generator fetches pool objects by this name, a "Finish" static marks the chunk's end
    /// point, and "Coin" entries can become "Child".
    /// </summary>
    public string Tag = "None";
    public bool XFlip;
    public bool YFlip;
    public Quaternion Rotation = Quaternion.identity;
    public Color Color = Color.white;
    public Vector3 Station = Vector3.zero;
    public float LifeTime;
    public float Speed;
    public float BouncePower;
}

public class ChunkProperty : MonoBehaviour
{

    public ObjectProperty[] StaticObjects;

    public ObjectProperty[] DynamicObjects;
        
    public void SetProperties(ObjectProperty[] Statics, ObjectProperty[] Dynamics)
    {
        // The arrays are kept by reference, not copied.
        StaticObjects = Statics;
        DynamicObjects = Dynamics;
    }
}
