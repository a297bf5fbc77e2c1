/*
 * Turns a hand-built chunk into data and back again. CreateChunk and CreateChunkPropertyEditor
 * read an ObjectProperty from every child of each listed layer, set its z to that layer's Depth,
 * and split the results into static and dynamic lists. Each list is grouped by tag order and
 * stored in a ChunkProperty component on the Target object. ShowTargetChunck goes the other way:
 * it reads those arrays, creates prefabs through ObjectPoolManager, and parents each one under the
 * active layer whose Depth matches its z, making a new layer when none does. Both directions share
 * Properties, whose Target and Layers they read and rewrite.
 */
using System.Collections.Generic;
using UnityEngine;
public class ChunkMaker : MonoBehaviour
{
    [System.Serializable]
    public class MakerProperty
    {
        /// <summary>
        /// Used as the name of a newly made target object; ShowNewTargetChunck overwrites it with
        /// the Target's name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Receives the ChunkProperty component; chunk creation may replace it with a scene object
        /// found by name, or with a new object.
        /// </summary>
        public GameObject Target;
        /// <summary>
        /// Array order defines each layer's index, which SortLayer and the new-layer methods write
        /// into the "Layer_i" names.
        /// </summary>
        public ChunkLayer[] Layers;
    }

    [System.Serializable]
    public struct ChunkLayer
    {
        public Transform LayerTransform;
        /// <summary>
        /// Written into the z of every collected property and later compared with that z to put
        /// objects back on their layer.
        /// </summary>
        public int Depth;
    }
    public MakerProperty Properties;
    public ObjectPoolManager ObjectPool;
    Transform[] enemyInChunk;
    void Awake()
    {        
        // Deactivates the maker and all its children when it wakes.
        gameObject.SetActive(false);
    }
    public void CreateChunk()
    {
        // SortLayer runs first so each layer sits at its Depth and its children have local z 0
        // before their properties are read.
        SortLayer();
        CreateChunkProperty();
    }
    //Get property list from child controller
    void CreateChunkProperty()
    {
        // Checks the maker's own children, not the layers, so a maker with no child objects leaves
        // the target untouched.
        if (transform.childCount < 1) return;
        GameObject chunk;
        List<ObjectProperty> stateList = new List<ObjectProperty>();
        List<ObjectProperty> dynamicList = new List<ObjectProperty>();
        // Null Target gives a new object that is not stored back. A Target whose name
        // GameObject.Find resolves (Find only returns active objects) is swapped for that scene
        // object. Any other Target is replaced by a new object, which is stored.
        if (Properties.Target == null)
            chunk = new GameObject(Properties.Name);
        else if(GameObject.Find(Properties.Target.name))
        {
            Properties.Target = GameObject.Find(Properties.Target.name);
            chunk = Properties.Target;
        }
        else
        {
            chunk = new GameObject(Properties.Name);
            Properties.Target = chunk;
        }
        for (int l = 0; l < Properties.Layers.Length; l++)
        {
            // Every listed layer needs a transform, and every child under it needs an
            // ObjectController, or this loop throws; inactive (removed) layers are still read
            // here.
            for (int i = 0; i < Properties.Layers[l].LayerTransform.childCount; i++)
            {
                ObjectController child = Properties.Layers[l].LayerTransform.GetChild(i).GetComponent<ObjectController>();
                ObjectProperty childProperty = new ObjectProperty();
                childProperty = child.GetProperty();
                // The layer's depth replaces the object's own z, so the stored data records which
                // layer it came from.
                childProperty.Position.z = Properties.Layers[l].Depth;
                // Only these four tags count as static; every other tag, unknown ones included,
                // goes to the dynamic list.
                switch (childProperty.Tag)
                {
                    case "Finish":
                        stateList.Add(childProperty);
                        break;
                    case "Ground":
                        stateList.Add(childProperty);
                        break;
                    case "Background":
                        stateList.Add(childProperty);
                        break;
                    case "Foreground":
                        stateList.Add(childProperty);
                        break;
                    default:
                        dynamicList.Add(childProperty);
                        break;
                }
            }
        }
        ObjectProperty[] sobj = stateList.ToArray();
        stateList.Clear();
        stateList = SortingStaticObjects(sobj);
        ObjectProperty[] dobj = dynamicList.ToArray();
        dynamicList.Clear();
        dynamicList = SortingDynamicObjects(dobj);
        // Reusing an existing ChunkProperty means a repeated call overwrites the stored arrays
        // instead of adding a second component.
        if(chunk.GetComponent<ChunkProperty>()==null)
        {
            ChunkProperty cp= chunk.AddComponent<ChunkProperty>();
            cp.SetProperties(stateList.ToArray(), dynamicList.ToArray());
        }
        else
        {
            var chunkProperty = chunk.GetComponent<ChunkProperty>();
            chunkProperty.SetProperties(stateList.ToArray(), dynamicList.ToArray());
        }
    }
    /// <summary>
    /// Does the same steps as CreateChunkProperty but without calling SortLayer first, and returns
    /// the filled component, or null when the maker has no children.
    /// </summary>
    public ChunkProperty CreateChunkPropertyEditor()
    {
        if (transform.childCount < 1) return null;
        GameObject chunk;
        List<ObjectProperty> stateList = new List<ObjectProperty>();
        List<ObjectProperty> dynamicList = new List<ObjectProperty>();
        if (Properties.Target == null)
            chunk = new GameObject(Properties.Name);
        else if (GameObject.Find(Properties.Target.name))
        {
            Properties.Target = GameObject.Find(Properties.Target.name);
            chunk = Properties.Target;
        }
        else
        {
            chunk = new GameObject(Properties.Name);
            Properties.Target = chunk;
        }
        for (int l = 0; l < Properties.Layers.Length; l++)
        {
            for (int i = 0; i < Properties.Layers[l].LayerTransform.childCount; i++)
            {
                ObjectController child = Properties.Layers[l].LayerTransform.GetChild(i).GetComponent<ObjectController>();
                ObjectProperty childProperty = new ObjectProperty();
                childProperty = child.GetProperty();
                childProperty.Position.z = Properties.Layers[l].Depth;
                switch (childProperty.Tag)
                {
                    case "Finish":
                        stateList.Add(childProperty);
                        break;
                    case "Ground":
                        stateList.Add(childProperty);
                        break;
                    case "Background":
                        stateList.Add(childProperty);
                        break;
                    case "Foreground":
                        stateList.Add(childProperty);
                        break;
                    default:
                        dynamicList.Add(childProperty);
                        break;
                }
            }
        }
        ObjectProperty[] sobj = stateList.ToArray();
        stateList.Clear();
        stateList = SortingStaticObjects(sobj);
        ObjectProperty[] dobj = dynamicList.ToArray();
        dynamicList.Clear();
        dynamicList = SortingDynamicObjects(dobj);
        ChunkProperty cps = null;
        if (chunk.GetComponent<ChunkProperty>() == null)
        {
            cps = chunk.AddComponent<ChunkProperty>();
            cps.SetProperties(stateList.ToArray(), dynamicList.ToArray());
        }
        else
        {
            cps = chunk.GetComponent<ChunkProperty>();
            cps.SetProperties(stateList.ToArray(), dynamicList.ToArray());
        }
        return cps;
    }
    //Sorting Object in chunk to optimization
    List<ObjectProperty> SortingStaticObjects(ObjectProperty[] ObjectsArray)
    {
        List<ObjectProperty> newArray = new List<ObjectProperty>();
        // One bucket per static tag plus bucket 4 for any other tag.
        int[] groupCounts= new int[5];
        int currentIndex = 0;
        for (int i = 0; i < groupCounts.Length; i++)
        {
            groupCounts[i] = 0;
        }
        for (int ii=0;ii<ObjectsArray.Length;ii++)
        {
            switch (ObjectsArray[ii].Tag)
            {
                case "Finish":
                    currentIndex = 0;
                    break;
                case "Ground":
                    currentIndex = 1;                   
                    break;
                case "Background":
                    currentIndex = 2;
                    break;
                case "Foreground":
                    currentIndex = 3;
                    break;
                default:
                    currentIndex = 4;
                    break;
            }
            // The insertion point is the size of this group plus all earlier groups, which is
            // where this group ends. When that point is the list end, Add is used instead.
            if (newArray.Count > GetArraySizeInIndex(groupCounts, currentIndex))
            {
                newArray.Insert(GetArraySizeInIndex(groupCounts, currentIndex), ObjectsArray[ii]);
            }
            else
            {
                newArray.Add(ObjectsArray[ii]);
            }
            groupCounts[currentIndex]++;
        }
        return newArray;
    }
    //Sorting Object in chunk to optimization
    List<ObjectProperty> SortingDynamicObjects(ObjectProperty[] ObjectsArray)
    {
        List<ObjectProperty> newArray = new List<ObjectProperty>();
        // Sixteen named tags plus bucket 16 for anything else. The case order below is the order
        // the groups take in the result.
        int[] groupCounts = new int[17];
        int currentIndex = 0;
        for (int i = 0; i < groupCounts.Length; i++)
        {
            groupCounts[i] = 0;
        }
        for (int ii = 0; ii < ObjectsArray.Length; ii++)
        {
            switch (ObjectsArray[ii].Tag)
            {
                case "BoxCollider":
                    currentIndex = 0;
                    break;
                case "LineCollider":
                    currentIndex = 1;
                    break;
                case "Platform":
                    currentIndex = 2;
                    break;
                case "DeadArea":
                    currentIndex = 3;
                    break;
                case "Movable":
                    currentIndex = 4;
                    break;
                case "Destructible":
                    currentIndex = 5;
                    break;
                case "Clasp":
                    currentIndex = 6;
                    break;
                case "Spring":
                    currentIndex = 7;
                    break;
                case "Wolf_Type_1":
                    currentIndex = 8;
                    break;
                case "Wolf_Type_2":
                    currentIndex = 9;
                    break;
                case "Wolf_Type_3":
                    currentIndex = 10;
                    break;
                case "Squirrel":
                    currentIndex = 11;
                    break;
                case "Saw":
                    currentIndex = 12;
                    break;
                case "Mushroom":
                    currentIndex = 13;
                    break;
                case "Ramp":
                    currentIndex = 14;
                    break;
                case "Coin":
                    currentIndex = 15;
                    break;
                default:
                    currentIndex = 16;
                    break;
            }
            if (newArray.Count > GetArraySizeInIndex(groupCounts, currentIndex))
            {
                newArray.Insert(GetArraySizeInIndex(groupCounts, currentIndex), ObjectsArray[ii]);
            }
            else
            {
                newArray.Add(ObjectsArray[ii]);
            }
            groupCounts[currentIndex]++;
        }
        return newArray;
    }
    /// <summary>
    /// Returns the sum of NumberArray[0] through NumberArray[Index], inclusive. With counts
    /// {1,2,0,…} and Index 1 the result is 3. Index must be below the array length.
    /// </summary>
    int GetArraySizeInIndex(int[] NumberArray, int Index)
    {
        int newSize = 0;
        for(int i=0;i<=Index;i++)
        {
            newSize += NumberArray[i];
        }
        return newSize;
    }

    //view chunk
    public void ShowTargetChunck()
    {
        // Looks the pool up once, when none is assigned.
        if (ObjectPool == null) ObjectPool = FindObjectOfType<ObjectPoolManager>();
        // Moves the maker to the origin. Vector2 converts with z 0, so layer world z equals Depth,
        // which InsertInArray later reads.
        transform.position = Vector2.zero;
        // Requires Target to be set and to carry a ChunkProperty, or this throws.
        ChunkProperty targetProperty = Properties.Target.GetComponent<ChunkProperty>();
        List<ObjectProperty> newPropertyList = new List<ObjectProperty>();
        // Static objects come first, then dynamic, each in stored order.
        for(int i = 0; i < targetProperty.StaticObjects.Length;i++)
        {
            newPropertyList.Add(targetProperty.StaticObjects[i]);
        }
        for(int i = 0; i < targetProperty.DynamicObjects.Length; i++)
        {
            newPropertyList.Add(targetProperty.DynamicObjects[i]);
        }
        ShowNewTargetChunck(newPropertyList.ToArray());
    }
    void ShowNewTargetChunck(ObjectProperty[] ChildPropertyList)
    {
        Properties.Name = Properties.Target.name;

        foreach (ObjectProperty property in ChildPropertyList)
        {
            // The prefab is chosen by the property's tag, and a new copy is instantiated for every
            // property.
            var newObject = Instantiate(ObjectPool.GetPrefabFromList(property.Tag));
            ObjectController newController = newObject.GetComponent<ObjectController>();
            newController.SetProperty(property);
            // A non-zero Station is turned into an offset from the object by subtracting its x and
            // y as they stand before reparenting; z is left alone. With the object at (5,2) and
            // Station (8,2,0), the result is (3,0,0).
            if (property.Station != Vector3.zero)
            {
                MovableObjectController movableController = newObject.GetComponent<MovableObjectController>();
                Vector3 newStation = movableController.Station;
                newStation.x -= movableController.transform.position.x;
                newStation.y -= movableController.transform.position.y;
                movableController.Station = newStation;
            }
            // The first active layer whose integer Depth equals the stored z wins. A z like 2.5
            // matches none, because Depth is an int.
            for (int i = 0; i < Properties.Layers.Length; i++)
            {
                if (Properties.Layers[i].Depth == property.Position.z
                    && Properties.Layers[i].LayerTransform != null
                    && Properties.Layers[i].LayerTransform.gameObject.activeSelf)
                {
                    
                    Vector3 newPosition = property.Position;
                    newObject.transform.SetParent(Properties.Layers[i].LayerTransform);
                    // z is cleared because the layer transform itself carries the depth.
                    newPosition.z = 0;
                    newObject.transform.localPosition = newPosition;
                    break;
                }
            }
            // With no matching active layer the object is still unparented, so a new layer is made
            // at that depth and appended to Layers.
            if (newObject.transform.parent==null)
            {
                Vector3 newPosition = property.Position;
                newObject.transform.SetParent(CreateLayerTransform(newPosition.z));
                newPosition.z = 0;
                newObject.transform.localPosition = newPosition;
            }
        }
    }
    /// <summary>
    /// Names the layer after the current count, places it at the given local z, and registers it in
    /// Layers. Its Depth comes from world z cast to int, so fractions are dropped.
    /// </summary>
    public Transform CreateLayerTransform(float depth)
    {
        string LayerName = "Layer_" + Properties.Layers.Length;
        GameObject newLayer = new GameObject(LayerName);
        newLayer.transform.SetParent(transform);
        newLayer.transform.localPosition = new Vector3(0, 0, depth);
        InsertInArray(newLayer.transform);
        return newLayer.transform;
    }
    /// <summary>
    /// Unlike CreateLayerTransform, this only makes the child object and does not add it to Layers.
    /// </summary>
    public void CreateLayer(float depth = 0f)
    {
        string LayerName = "Layer_" + Properties.Layers.Length;
        GameObject newLayer = new GameObject(LayerName);
        newLayer.transform.SetParent(transform);
        newLayer.transform.localPosition = new Vector3(0, 0, depth);
    }
    /// <summary>
    /// Rebuilds Layers one entry longer, keeping existing entries in order and appending the new
    /// layer at the end.
    /// </summary>
    void InsertInArray(Transform layer)
    {
        List<ChunkLayer> layerList = new List<ChunkLayer>();
        for (int i = 0; i < Properties.Layers.Length; i++)
        {
            layerList.Add(Properties.Layers[i]);
        }
        ChunkLayer newLayer = new ChunkLayer
        {
            LayerTransform = layer,
            Depth = (int)layer.position.z
        };
        layerList.Add(newLayer);
        Properties.Layers = layerList.ToArray();
    }
    /// <summary>
    /// A layer is not deleted. It is marked with "*", deactivated and kept in Layers, so placement
    /// in ShowNewTargetChunck skips it while chunk creation still reads it. An out-of-range index
    /// throws.
    /// </summary>
    public void RemoveLayer(int index)
    {
        if(Properties.Layers[index].LayerTransform == null)
        {
            return;
        }
        Transform lyaer = Properties.Layers[index].LayerTransform;
        lyaer.name = lyaer.name + "*";
        Properties.Layers[index].LayerTransform.gameObject.SetActive(false);
        SortLayer();
    }
    public void SortLayer()
    {
        //Index Name, Position
        for (int i = 0; i < Properties.Layers.Length; i++)
        {
            // Every listed layer must have a transform, or this throws. Names are reset to
            // "Layer_" plus the index, so the name always follows the array order; a removed
            // (inactive) layer keeps its "*" mark.
            Properties.Layers[i].LayerTransform.name = "Layer_" + i + (Properties.Layers[i].LayerTransform.gameObject.activeSelf ? "" : "*");
            // Moves the layer so its world z equals Depth.
            Vector3 newPosition = Properties.Layers[i].LayerTransform.position;
            newPosition.z = Properties.Layers[i].Depth;
            Properties.Layers[i].LayerTransform.position = newPosition;
            // Child local z is zeroed so depth comes only from the layer's own z.
            for(int ii = 0; ii < Properties.Layers[i].LayerTransform.childCount;ii++)
            {
                newPosition = Properties.Layers[i].LayerTransform.GetChild(ii).localPosition;
                newPosition.z = 0f;
                Properties.Layers[i].LayerTransform.GetChild(ii).localPosition = newPosition;
            }
        }
    }
}
