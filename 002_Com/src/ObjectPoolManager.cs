/*
 * Keeps a pool of inactive instances for each prefab tag, all created at Awake from the prefab
 * arrays. Instances from the init arrays get Setup with this pool, the audio controller and the
 * player, and their tags are recorded. Units added later by CreateObject for those tags get the
 * same Setup. The GetFreeUnitFromList overloads scan a pool for a unit in the requested active
 * state, optionally also by parenting or child count, and grow the pool by cloning its first entry
 * when none matches. GetFreeUnitLimited returns null instead of growing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour
{
    [Header("Need Setup")]
    public ObjectValue[] InitEnemyPrefab;
    public ObjectValue[] InitObjPrefab;


    [Header("Default")]
    public ObjectValue[] EnemyObjPrefab;
    public ObjectValue[] DefaultObjPrefab;
    public ObjectValue[] EnemyOtherObjPrefab;
    public ObjectValue[] PowerupObjPrefab;
    public ObjectValue ChunkObjPrefab;


    private string[] _initTagList = null;
    private Dictionary<string, List<GameObject>> _refObjectsPool = new Dictionary<string, List<GameObject>>();
    private void Awake()
    {
        ObjectsInitialization();
    }

    private void ObjectsInitialization()
    {
        AudioController audio = FindObjectOfType<AudioController>();
        // An object tagged Player must exist in the scene at Awake.
        Transform player = GameObject.FindWithTag("Player").transform;
        // Sized to hold both init arrays; enemies fill the first slots, then init objects follow
        // from tagIndex.
        _initTagList = new string[InitObjPrefab.Length + InitEnemyPrefab.Length];

        int tagIndex = 0;

        CreateObjectList(ChunkObjPrefab);


        for (int i = 0; i < InitEnemyPrefab.Length; i++)
        {
            CreateInitObjectList(InitEnemyPrefab[i], audio, player);
            _initTagList[i] = InitEnemyPrefab[i].Prefab.tag;
            tagIndex++;
        }
        for (int j = 0; j < InitObjPrefab.Length; j++)
        {
            CreateInitObjectList(InitObjPrefab[j], audio, player);
            _initTagList[tagIndex] = InitObjPrefab[j].Prefab.tag;
            tagIndex++;
        }

        for (int i = 0; i < EnemyObjPrefab.Length; i++)
        {
            CreateObjectList(EnemyObjPrefab[i]);
        }
        for (int i = 0; i < DefaultObjPrefab.Length; i++)
        {
            CreateObjectList(DefaultObjPrefab[i]);
        }
        for (int i = 0; i < PowerupObjPrefab.Length; i++)
        {
            CreateObjectList(PowerupObjPrefab[i]);
        }
        for (int i = 0; i < EnemyOtherObjPrefab.Length; i++)
        {
            CreateObjectList(EnemyOtherObjPrefab[i]);
        }
    }

    /// <summary>
    /// Instantiates MaxAmount copies at (-100, 0), suffixes their names _0, _1 and so on,
    /// deactivates them, and stores them under the prefab's tag. Dictionary.Add throws if a tag is
    /// already pooled, so each tag may appear in only one array entry.
    /// </summary>
    public void CreateObjectList(ObjectValue Info)
    {
        List<GameObject> units = new List<GameObject>();
        for (int i = 0; i < Info.MaxAmount; i++)
        {
            GameObject unit = Instantiate(Info.Prefab, Vector2.left * 100, Info.Prefab.transform.rotation);
            unit.name = unit.name + "_" + i;
            units.Add(unit);
            unit.SetActive(false);
        }
        _refObjectsPool.Add(Info.Prefab.tag, units);
    }

    /// <summary>
    /// This matches CreateObjectList but also calls Setup on each instance's
    /// StaticObjectController, which the prefab must carry.
    /// </summary>
    public void CreateInitObjectList(ObjectValue Info, AudioController Audio, Transform Player)
    {
        List<GameObject> units = new List<GameObject>();
        for (int i = 0; i < Info.MaxAmount; i++)
        {
            GameObject unit = Instantiate(Info.Prefab, Vector2.left * 100, Info.Prefab.transform.rotation);
            unit.name = unit.name + "_" + i;
            unit.GetComponent<StaticObjectController>().Setup(this, Audio, Player);
            units.Add(unit);
            unit.SetActive(false);
        }
        _refObjectsPool.Add(Info.Prefab.tag, units);
    }


    /// <summary>
    /// Grows a pool by one by cloning Info, which callers pass as a pooled unit rather than the
    /// prefab. The clone's name gets the pool's current count, so a pool of 5 yields suffix _5.
    /// </summary>
    public GameObject CreateObject(GameObject Info)
    {
        GameObject unit = Instantiate(Info, Vector2.left * 100, Info.transform.rotation);
        unit.name = unit.name + "_" + _refObjectsPool[Info.tag].Count;

        // Audio and player are looked up again on a match because they are not stored.
        for (int i = 0; i < _initTagList.Length; i++)
        {
            if (Info.tag == _initTagList[i])
            {
                AudioController Audio = FindObjectOfType<AudioController>();
                Transform player = GameObject.FindWithTag("Player").transform;
                unit.GetComponent<StaticObjectController>().Setup(this, Audio, player);
                break;
            }
        }

        // New units start inactive like the rest, so the caller activates the returned unit.
        unit.SetActive(false);
        _refObjectsPool[Info.tag].Add(unit);
        return unit;
    }

    /// <summary>
    /// Returns the first unit, in pool order, whose activeSelf equals ActiveSelf; passing false
    /// finds a free one. With no match it clones the first entry, so an empty pool or unknown tag
    /// throws.
    /// </summary>
    public GameObject GetFreeUnitFromList(string TagName, bool ActiveSelf)
    {
        for (int i = 0; i < _refObjectsPool[TagName].Count; i++)
        {
            GameObject unit = _refObjectsPool[TagName][i];
            if ((unit.activeSelf == ActiveSelf))
                return unit;
        }
        return CreateObject(_refObjectsPool[TagName][0]);
    }
    /// <summary>
    /// This also filters by parenting: isChild false wants a unit with no parent, and true wants
    /// one under any parent.
    /// </summary>
    public GameObject GetFreeUnitFromList(string TagName, bool ActiveSelf, bool isChild)
    {
        for (int i = 0; i < _refObjectsPool[TagName].Count; i++)
        {
            GameObject unit = _refObjectsPool[TagName][i];
            if (unit.activeSelf == ActiveSelf)
            {
                if (!isChild)
                {
                    if (unit.transform.parent == null)
                    {
                        return unit;

                    }
                }
                else
                {
                    if (unit.transform.parent != null)
                        return unit;
                }
            }
        }
        return CreateObject(_refObjectsPool[TagName][0]);
    }

    /// <summary>
    /// This also requires the unit's direct child count to equal ChildCount.
    /// </summary>
    public GameObject GetFreeUnitFromList(string TagName, bool ActiveSelf, int ChildCount)
    {
        for (int i = 0; i < _refObjectsPool[TagName].Count; i++)
        {
            GameObject unit = _refObjectsPool[TagName][i];
            if ((unit.activeSelf == ActiveSelf) && (unit.transform.childCount == ChildCount))
                return unit;
        }
        return CreateObject(_refObjectsPool[TagName][0]);
    }
    /// <summary>
    /// Returns the first inactive unit, or null when every unit is active; the pool never grows
    /// here.
    /// </summary>
    public GameObject GetFreeUnitLimited(string TagName)
    {
        GameObject unit = null;
        for (int i = 0; i < _refObjectsPool[TagName].Count; i++)
        {
            if (_refObjectsPool[TagName][i].activeSelf == false)
            {
                unit = _refObjectsPool[TagName][i];
                break;
            }
        }
        return unit;
    }
    /// <summary>
    /// Returns the live pool list itself, so changes to it alter the pool; returns null for an
    /// unknown tag.
    /// </summary>
    public List<GameObject> GetObjectList(string TagName)
    {
        if (_refObjectsPool.ContainsKey(TagName))
            return _refObjectsPool[TagName];
        return null;
    }

    /// <summary>
    /// Searches the default, enemy, init enemy and init object arrays in that order and returns the
    /// first prefab with the tag. Power-up, other-enemy and chunk prefabs are not searched, so
    /// their tags give null.
    /// </summary>
    public GameObject GetPrefabFromList(string TagName)
    {
        for (int i = 0; i < DefaultObjPrefab.Length; i++)
        {
            if (DefaultObjPrefab[i].Prefab.tag == TagName)
                return DefaultObjPrefab[i].Prefab;
        }

        for (int i = 0; i < EnemyObjPrefab.Length; i++)
        {
            if (EnemyObjPrefab[i].Prefab.tag == TagName)
                return EnemyObjPrefab[i].Prefab;
        }

        for (int i = 0; i < InitEnemyPrefab.Length; i++)
        {
            if (InitEnemyPrefab[i].Prefab.tag == TagName)
                return InitEnemyPrefab[i].Prefab;
        }
        for (int i = 0; i < InitObjPrefab.Length; i++)
        {
            if (InitObjPrefab[i].Prefab.tag == TagName)
                return InitObjPrefab[i].Prefab;
        }

        return null;
    }
}
