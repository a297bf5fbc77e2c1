using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one list of pooled instances per prefab tag, so every prefab across all arrays needs a
/// distinct tag; a repeated tag makes Dictionary.Add throw during Awake.
/// </summary>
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
        Transform player = GameObject.FindWithTag("Player").transform;
        // Sized to hold both init arrays; enemies fill the first slots, then init objects follow
        // from temp_index.
        _initTagList = new string[InitObjPrefab.Length + InitEnemyPrefab.Length];

        int temp_index = 0;

        // The chunk prefab is pooled first, before the enemy and object lists.
        CreateObjectList(ChunkObjPrefab);


        for (int i = 0; i < InitEnemyPrefab.Length; i++)
        {
            CreateInitObjectList(InitEnemyPrefab[i], audio, player);
            _initTagList[i] = InitEnemyPrefab[i].Prefab.tag;
            temp_index++;
        }
        for (int j = 0; j < InitObjPrefab.Length; j++)
        {
            CreateInitObjectList(InitObjPrefab[j], audio, player);
            _initTagList[temp_index] = InitObjPrefab[j].Prefab.tag;
            temp_index++;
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

    public void CreateObjectList(ObjectValue Info)
    {
        List<GameObject> temp_list = new List<GameObject>();
        for (int i = 0; i < Info.MaxAmount; i++)
        {
            // New instances start 100 units left of the origin and inactive, keeping them out of
            // view until taken from the pool.
            GameObject temp_object = Instantiate(Info.Prefab, Vector2.left * 100, Info.Prefab.transform.rotation);
            temp_object.name = temp_object.name + "_" + i;
            temp_list.Add(temp_object);
            temp_object.SetActive(false);
        }
        // Throws if the tag is already pooled, so this can only be called once per tag.
        _refObjectsPool.Add(Info.Prefab.tag, temp_list);
    }

    public void CreateInitObjectList(ObjectValue Info, AudioController Audio, Transform Player)
    {
        List<GameObject> temp_list = new List<GameObject>();
        for (int i = 0; i < Info.MaxAmount; i++)
        {
            GameObject temp_object = Instantiate(Info.Prefab, Vector2.left * 100, Info.Prefab.transform.rotation);
            temp_object.name = temp_object.name + "_" + i;
            // Every init prefab needs a StaticObjectController component, or this line throws.
            temp_object.GetComponent<StaticObjectController>().Setup(this, Audio, Player);
            temp_list.Add(temp_object);
            temp_object.SetActive(false);
        }
        _refObjectsPool.Add(Info.Prefab.tag, temp_list);
    }


    /// <summary>
    /// Grows a pool by one when no free unit matches; Info must be an instance already in that
    /// pool, because its tag selects the list and names the copy.
    /// </summary>
    public GameObject CreateObject(GameObject Info)
    {
        GameObject temp_object = Instantiate(Info, Vector2.left * 100, Info.transform.rotation);
        // Suffix is the list size before the add, so a pool of 5 names the copy "_5".
        temp_object.name = temp_object.name + "_" + _refObjectsPool[Info.tag].Count;

        // Copies of init prefabs get the same Setup call as the ones created in Awake.
        for (int i = 0; i < _initTagList.Length; i++)
        {
            if (Info.tag == _initTagList[i])
            {
                AudioController Audio = FindObjectOfType<AudioController>();
                Transform player = GameObject.FindWithTag("Player").transform;
                temp_object.GetComponent<StaticObjectController>().Setup(this, Audio, player);
                break;
            }
        }

        temp_object.SetActive(false);
        _refObjectsPool[Info.tag].Add(temp_object);
        return temp_object;
    }

    /// <summary>
    /// Returns the first unit whose activeSelf equals ActiveSelf and grows the pool if none does,
    /// so it never returns null; an empty or unknown tag list throws.
    /// </summary>
    public GameObject GetFreeUnitFromList(string TagName, bool ActiveSelf)
    {
        for (int i = 0; i < _refObjectsPool[TagName].Count; i++)
        {
            GameObject temp_object = _refObjectsPool[TagName][i];
            if ((temp_object.activeSelf == ActiveSelf))
                return temp_object;
        }
        return CreateObject(_refObjectsPool[TagName][0]);
    }
    /// <summary>
    /// isChild chooses between units that have a parent and units that sit at the scene root.
    /// </summary>
    public GameObject GetFreeUnitFromList(string TagName, bool ActiveSelf, bool isChild)
    {
        for (int i = 0; i < _refObjectsPool[TagName].Count; i++)
        {
            GameObject temp_object = _refObjectsPool[TagName][i];
            if (temp_object.activeSelf == ActiveSelf)
            {
                if (!isChild)
                {
                    if (temp_object.transform.parent == null)
                    {
                        return temp_object;

                    }
                }
                else
                {
                    if (temp_object.transform.parent != null)
                        return temp_object;
                }
            }
        }
        return CreateObject(_refObjectsPool[TagName][0]);
    }

    /// <summary>
    /// Matches only units whose current child count equals ChildCount.
    /// </summary>
    public GameObject GetFreeUnitFromList(string TagName, bool ActiveSelf, int ChildCount)
    {
        for (int i = 0; i < _refObjectsPool[TagName].Count; i++)
        {
            GameObject temp_object = _refObjectsPool[TagName][i];
            if ((temp_object.activeSelf == ActiveSelf) && (temp_object.transform.childCount == ChildCount))
                return temp_object;
        }
        return CreateObject(_refObjectsPool[TagName][0]);
    }
    /// <summary>
    /// Never grows the pool: returns null when every unit is active.
    /// </summary>
    public GameObject GetFreeUnitLimited(string TagName)
    {
        GameObject temp_object = null;
        for (int i = 0; i < _refObjectsPool[TagName].Count; i++)
        {
            if (_refObjectsPool[TagName][i].activeSelf == false)
            {
                temp_object = _refObjectsPool[TagName][i];
                break;
            }
        }
        return temp_object;
    }
    public List<GameObject> GetObjectList(string TagName)
    {
        if (_refObjectsPool.ContainsKey(TagName))
            return _refObjectsPool[TagName];
        return null;
    }

    /// <summary>
    /// Searches default, enemy, init enemy and init object prefabs in that order; powerup and other
    /// enemy arrays are not searched.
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
