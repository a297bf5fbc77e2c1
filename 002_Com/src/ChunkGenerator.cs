/*
 * Spawns pooled chunks in an order taken from random queues and controls the one
 * ChunkControllerValue whose speed every chunk reads. Start hooks every pooled chunk's end-point
 * and destroy events, builds the first queue and passes the start point to SetEndPoint. While
 * MaxChunkActive is positive, each reported end point starts Generate. After that, the chunk that
 * follows a recycled one is placed at the last reported end point. Generate runs one request at a
 * time, fetches pooled objects by Tag and can swap one coin for a "Child" object as distance
 * grows. Update eases the speed up after Run or ChangeSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChunkGenerator : MonoBehaviour
{
    public ChunkControllerValue DefaultValue;
    private ChunkGenaratorPackage _refCurPackage;
    /// <summary>
    /// Index into ArrangementList.Packages, advanced only when a non-starter queue runs out.
    /// </summary>
    private int _curPackage;
    private float _maxSpeed;
    private bool _changeState;
    private bool _inProgress;
    private bool _infinityMode;
    private Transform _refEndPoint;
    private ObjectPoolManager _refObjectPool;
    private GameManager _refGamemanager;
    public enum MoveStatus
    {
        Forward,
        Backward,
        Stop
    }

    private MoveStatus _state = MoveStatus.Stop;

    public int MaxChunkActive = 3;
    public float ChunkAcceleration = 1;
    public ChunkGenaratorEntries ArrangementList = new ChunkGenaratorEntries();
    private Queue<int> _chunkIndex = new Queue<int>();
    public bool Is_starter = true;
    public int _PoChStep = 200;
    public int _step = 200;

    /// <summary>
    /// The change flag is raised only on a real transition, so Update reacts once per state change.
    /// </summary>
    private MoveStatus _curState
    {
        get
        {
            return _state;
        }
        set
        {
            if (_state != value)
            {
                _state = value;
                _changeState = true;
            }
        }
    }

    private void Awake()
    {
        _refObjectPool = FindObjectOfType<ObjectPoolManager>();
        // The inspector speed becomes the top speed, and the shared value starts at zero so chunks
        // begin still.
        _maxSpeed = DefaultValue.speed;
        DefaultValue.speed = 0;
        _refGamemanager = FindObjectOfType<GameManager>();
    }

    private void Start()
    {
        ChunkInitialization();
        SetupQueue();


        SetEndPoint(DefaultValue.startPoint);
    }

    private void ChunkInitialization()
    {
        GameObject[] chunkObjects = _refObjectPool.GetObjectList("Chunk").ToArray();
        for (int a = 0; a < chunkObjects.Length; a++)
        {
            ChunkController chunkController = chunkObjects[a].GetComponent<ChunkController>();
            chunkController.FindEndPoint += SetEndPoint;
            chunkController.DestroyEvent += GeneratingChunk;
            chunkController.SetDefaultValue(DefaultValue);
        }
    }

    private void Update()
    {
        if (_changeState)
        {
            switch (_curState)
            {
                case MoveStatus.Forward:
                    // Closes a fraction of the gap each frame: from 0 toward 10 with a step factor
                    // of 0.02, speed goes 0.2, then 0.396, and so on.
                    DefaultValue.speed = Mathf.Lerp(DefaultValue.speed, _maxSpeed, Time.deltaTime * ChunkAcceleration);
                    // Ends once the top speed is reached, so a later ChangeSpeed factor holds.
                    if (Mathf.Abs(DefaultValue.speed - _maxSpeed) < .01f)
                    {
                        _changeState = false;
                    }
                    break;

                case MoveStatus.Backward:
                    // The flag stays raised and speed is left unchanged.
                    break;

                case MoveStatus.Stop:
                    _changeState = false;
                    break;
            }
        }
    }

    public void Pause()
    {
        DefaultValue.speed = 0;
        Stop();
    }

    /// <summary>
    /// Sets full speed immediately. ChangeSpeed(0.5) from Stop sets half speed and switches to
    /// Forward, and Update then eases it back up to full speed.
    /// </summary>
    public void Play()
    {
        ChangeSpeed();
    }

    public void Run()
    {
        _curState = MoveStatus.Forward;
    }

    public void Stop()
    {
        DefaultValue.speed = 0;
        _curState = MoveStatus.Stop;
    }

    private IEnumerator Generate()
    {

        // Waits frame by frame while another Generate runs, so overlapping requests complete in
        // turn.
        while (_inProgress)
        {
            yield return new WaitForEndOfFrame();
        }

        // The end point is cleared after use, so each reported end point places at most one chunk.
        if (_refEndPoint != null)
        {
            _inProgress = true;
            yield return new WaitForEndOfFrame();

            if (_chunkIndex.Count < 1)
            {
                // Starter mode, infinity mode or a package with MaxScore below 1 refills from the
                // same package, one entry per chunk type. Otherwise the next package is loaded and
                // MaxScore entries are queued.
                if (Is_starter || _infinityMode || _refCurPackage.MaxScore < 1)
                {
                    MakeQueue(_refCurPackage.Chunks.Length, _refCurPackage.Chunks.Length);
                }
                else
                {
                    _curPackage++;
                    _refCurPackage = ArrangementList.Packages[_curPackage];
                    MakeQueue(_refCurPackage.Chunks.Length, _refCurPackage.MaxScore);

                    // On the last package, infinity mode keeps later refills in that package.
                    if (_curPackage == ArrangementList.Packages.Length - 1)
                    {
                        _infinityMode = true;
                    }
                }
                yield return new WaitForEndOfFrame();
            }


            ChunkProperty[] chunks = _refCurPackage.Chunks;

            ChunkController chunkController = _refObjectPool.GetFreeUnitFromList("Chunk", false, 0).GetComponent<ChunkController>();
            int chunkNumber = _chunkIndex.Dequeue();
            // Naming the chunk resets its one-shot SetName guard.
            chunkController.NameChunk = chunks[chunkNumber].name;
            ObjectProperty[] tempStaticProperty = chunks[chunkNumber].StaticObjects;
            List<GameObject> tempStaticList = new List<GameObject>();

            GameObject tempObj;
            for (int a = 0; a < tempStaticProperty.Length; a++)
            {
                tempObj = _refObjectPool.GetFreeUnitFromList(tempStaticProperty[a].Tag, false);
                tempObj.SetActive(true);
                tempStaticList.Add(tempObj);
            }

            yield return new WaitForEndOfFrame();

            ObjectProperty[] tempDynamicProperty = chunks[chunkNumber].DynamicObjects;
            List<GameObject> tempDynamicList = new List<GameObject>();

            List<int> indexes = new List<int>();
            for (int i = 0; i < tempDynamicProperty.Length; i++)
            {
                if (tempDynamicProperty[i].Tag == "Coin")
                {
                    indexes.Add(i);
                }
            }

            int childIndex = -1;

            // Once distance reaches _PoChStep, one random coin slot is retagged "Child" so the
            // pool supplies a Child object there. Example: with 200 and 200, this first happens at
            // distance 200 and next at 400.
            if (indexes.Count > 0 && _refGamemanager.Get_curDistanc()>= _PoChStep)
            {
                childIndex = indexes[Random.Range(0, indexes.Count)];
                tempDynamicProperty[childIndex].Tag = "Child";
            }


            for (int b = 0; b < tempDynamicProperty.Length; b++)
            {
                tempObj = _refObjectPool.GetFreeUnitFromList(tempDynamicProperty[b].Tag, false);
                tempObj.SetActive(true);
                tempDynamicList.Add(tempObj);
            }


            if (indexes.Count > 0 && _refGamemanager.Get_curDistanc() >= _PoChStep)
            {
                // The property array belongs to the package data, so the tag is set back to keep
                // later uses of this chunk type fetching a coin.
                tempDynamicProperty[childIndex].Tag = "Coin";
                _PoChStep += _step;
            }

            yield return new WaitForEndOfFrame();


            // The chunk is placed at the last reported end point. Clearing it makes later requests
            // skip until a chunk reports a new Finish point.
            chunkController.Activating(_refEndPoint.position, _refEndPoint);
            _refEndPoint = null;
            chunkController.Initializing(tempStaticProperty, tempStaticList.ToArray(), tempDynamicProperty, tempDynamicList.ToArray());

            yield return new WaitForEndOfFrame();

            _inProgress = false;

            // Reaches zero once the initial batch of chunks is spawned; loading is dismissed 5
            // seconds after, once (-1 marks it done).
            if (MaxChunkActive == 0)
            {
                MaxChunkActive--;
                yield return new WaitForSeconds(5);
                FindObjectOfType<LoadingSystem>().DismissLoading();
            }

        }

    }

    public void MakeQueue(int ListLength, int QueueCount)
    {
        _chunkIndex.Clear();
        // Entries are uniform in [0, ListLength) with repeats possible. A QueueCount of 0 leaves
        // the queue empty, so the next Generate refills it at once.
        for (int a = 0; a < QueueCount; a++)
        {
            _chunkIndex.Enqueue(Random.Range(0, ListLength));
        }
    }



    public void GeneratingChunk()
    {
        StartCoroutine(Generate());
    }


    private void SetupQueue()
    {
        // The first package is read directly, so Packages needs at least one entry.
        _refCurPackage = ArrangementList.Packages[_curPackage];
        MakeQueue(_refCurPackage.Chunks.Length, _refCurPackage.MaxScore);

        if (ArrangementList.Packages.Length == 1)
        {
            _infinityMode = true;
        }
    }

    public int GetSpeed()
    {
        // The cast truncates toward zero, so 4.9 reports as 4.
        return (int)DefaultValue.speed;
    }
    public void ChangeSpeed(float factor = 1)
    {

        DefaultValue.speed = factor * _maxSpeed;
        _curState = MoveStatus.Forward;
    }

    private void SetEndPoint(Transform point)
    {
        _refEndPoint = point;
        // With MaxChunkActive at 3, the start point and the first two chunks' end points each
        // spawn a chunk, giving three before recycling takes over.
        if (MaxChunkActive > 0)
        {
            MaxChunkActive -= 1;
            GeneratingChunk();
        }

    }
}
