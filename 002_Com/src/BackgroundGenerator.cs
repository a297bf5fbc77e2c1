/*
 * Scrolls decorative background sprites across a box of size Boundary. Start fills a fixed pool of
 * inactive copies of BackgroundPrefab. Each time Update's timer passes 1, InsertObject activates a
 * free pool entry with a random sprite, alpha, flip, scale and y/z position, and appends it to
 * _onRail. Every rail object moves along x at _speed times the shared chunk speed, and
 * CheckLastObject deactivates the oldest one once it passes Boundary.x, which returns it to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BackgroundGenerator : MonoBehaviour
{
    

    public ChunkControllerValue DefaultValue;
    public GameObject BackgroundPrefab;

    public Vector3 Boundary;
    [Header("Delay")]
    public float MinDelay;
    public float MaxDelay;

    [Header("Scale")]
    public float MinScale = 1;
    public float MaxScale = 1;

    [Header("Sprites")]
    public Sprite[] SpriteList;

    [Header("Alpha")]
    [Range(0,1)]
    public float MinAlpha = 1;
    [Range(0,1)]
    public float MaxAlpha = 1;

    public bool RightToLeft;

    float _speed = 0.5f;
    float _randDelay;
    float _timer = 0;

    Vector3 _randPosition;
    Vector3 _randScale;

    BackgroundProperty[] _objectPool;


    List<Transform> _onRail = new List<Transform>();

    /// <summary>
    /// _speed is read from the inspector's DefaultValue first. DefaultValue is then replaced by the
    /// ChunkGenerator's, whose speed scales both spawn timing and movement.
    /// </summary>
    void Awake()
    {
        _speed = DefaultValue.speed;
        DefaultValue = FindObjectOfType<ChunkGenerator>().DefaultValue;
    }

    void Start()
    {
        
        // Objects are spaced at least MinDelay * _speed apart along x, so this is the most that
        // fit on the rail. E.g. Boundary.x 20, MinDelay 2 and _speed 0.5 give 20 / 1 + 1 = 21.
        float count = Boundary.x / (MinDelay * _speed);
        count += 1;


        _objectPool = new BackgroundProperty[(int)count];

        for (int i = 0; i < _objectPool.Length; i++)
        {
            GameObject background = Instantiate(BackgroundPrefab, transform.position, transform.rotation);
            _objectPool[i] = new BackgroundProperty();
            _objectPool[i].SetObject(background);
            background.transform.SetParent(transform);


            background.SetActive(false);
        }

        // Flipping both signs makes objects travel toward -x; the bounds test uses absolute
        // values, so it works in either direction.
        if (RightToLeft)
        {
            Boundary.x *= -1;
            _speed *= -1;
        }

        // Placing one object now means _onRail has an entry before CheckLastObject first reads
        // index 0.
        InsertObject();

    }

    void Update()
    {
        // The timer reaches 1 after _randDelay seconds at chunk speed 1; e.g. _randDelay 3 and
        // speed 2 spawn after 1.5 seconds.
        _timer += (Time.deltaTime / _randDelay) * DefaultValue.speed;
        if(_timer > 1)
        {
            InsertObject();
        }

        MoveAll();
        CheckLastObject();




    }
    /// <summary>
    /// Only the oldest entry is tested, because every object starts at x 0 and shares one speed, so
    /// the first added is the farthest along. At most one is removed per frame.
    /// </summary>
    void CheckLastObject()
    {
        if (Mathf.Abs(_onRail[0].localPosition.x) > Mathf.Abs(Boundary.x))
        {
            _onRail[0].gameObject.SetActive(false);
            _onRail.RemoveAt(0);
        }
    }
    void MoveAll()
    {
        for (int i = 0; i < _onRail.Count; i++)
        {
            _onRail[i].Translate(new Vector2(_speed * DefaultValue.speed, 0) * Time.deltaTime);
        }
        
    }



    void InsertObject()
    {
        _randDelay = UnityEngine.Random.Range(MinDelay, MaxDelay);
        _timer = 0;
        BackgroundProperty Inserted = FreeObject();


        if (Inserted != null)
        {

            Inserted.SetSprite(RandomSprite());
            Inserted.SetAlpha(UnityEngine.Random.Range(MinAlpha, MaxAlpha));


            if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
            {
                Inserted.Renderer.flipX = true;
            }
            else
            {
                Inserted.Renderer.flipX = false;
            }

            // x stays 0 so each object starts at the generator's origin. y and z are drawn from
            // ±Boundary and halved, which keeps them inside a box of size Boundary.
            _randPosition = Vector3.zero;
            _randPosition.y = UnityEngine.Random.Range(-Boundary.y, Boundary.y);
            _randPosition.z = UnityEngine.Random.Range(-Boundary.z, Boundary.z);
            _randPosition = _randPosition / 2;

            _randScale.x = UnityEngine.Random.Range(MinScale, MaxScale);
            _randScale.y = _randScale.x;
            _randScale.z = 1;

            Inserted.Pos.transform.localScale = _randScale;
            Inserted.Pos.transform.localPosition = _randPosition;
            // The sort order follows the new z; SetSprite's, from the old z, is replaced.
            Inserted.Renderer.sortingOrder = (int)Inserted.Pos.position.z * -1;


            Inserted.Pos.gameObject.SetActive(true);

            _onRail.Add(Inserted.Pos);
        }
        else
        {
            Debug.LogWarning("Error");
        }
        
    }

    /// <summary>
    /// Scans the whole pool and returns the last inactive entry, or null when every entry is in
    /// use.
    /// </summary>
    BackgroundProperty FreeObject()
    {
        BackgroundProperty Free = null;

        for (int i = 0; i < _objectPool.Length; i++)
        {
            if (!_objectPool[i].Pos.gameObject.activeSelf)
            {
                Free = _objectPool[i];
            }
        }

        return Free;

    }

    Sprite RandomSprite()
    {
        int index = UnityEngine.Random.Range(0, SpriteList.Length);
        return SpriteList[index];
    }
    /// <summary>
    /// The wire box has size Boundary and is centered half of Boundary.x from the generator, on the
    /// side objects travel toward.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Vector3 TitleAreaCenter    = transform.position;
        Vector3 TitleAreaSize       = Boundary;
        float centerX = Boundary.x;
        if (RightToLeft)
        {
            centerX *= -1;
        }
        centerX = (centerX / 2) + transform.position.x;
        TitleAreaCenter.x = centerX;

        Gizmos.color = Color.yellow; 
        Gizmos.DrawWireCube(TitleAreaCenter, TitleAreaSize);
    }
}

public class BackgroundProperty
{
    public Transform Pos;
    public SpriteRenderer Renderer;
    public void SetObject(GameObject Obj)
    {
        Pos = Obj.transform;
        Renderer = Obj.GetComponent<SpriteRenderer>();
    }
    public void SetAlpha(float Value)
    {
        Color color = Renderer.color;
        color.a = Value;
        Renderer.color = color;
    }
    /// <summary>
    /// Sort order is minus the world z, rounded, so objects with higher z draw behind; e.g. z 2.6
    /// gives -3.
    /// </summary>
    public void SetSprite(Sprite sprite)
    {
        Renderer.sprite = sprite;
        Renderer.sortingOrder = Mathf.RoundToInt(Pos.position.z * -1);
    }

}
