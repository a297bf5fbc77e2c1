/*
 * Keeps one persistent loading screen across scenes, and picks music and screen sleep settings for
 * each scene from SceneInfo. A load request stores the target in _nextScene; ShowLoading then
 * chooses music from the target's entry and either shows the cover (saving data and setting the
 * animator State) or starts the async load at once. DismissLoading lifts the cover, restores sub
 * effects and time scale, and sets sleep behaviour from the active scene's entry. Scene lookups
 * fall back to the first SceneInfo entry, so at least one entry is needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingSystem : MonoBehaviour
{
    public event Delegates.NoneValue EvnDissmised;

    public SceneTimers[] SceneInfo;
    public Image LoadScreenImage;
    public GameObject SplashScreen;

    private ScreenStatus _state;
    private Animator _anim;
    private string _nextScene = string.Empty;
    private Configurables _config;
    private AudioController _audio;


   void Awake()
    {
        _config = Configurables.Instance;
        _audio = FindObjectOfType<AudioController>();
        _anim = GetComponent<Animator>();
        _state = ScreenStatus.None;
        Application.targetFrameRate = 60;
        // A copy that arrives with a new scene finds the renamed original by its prefix and
        // destroys itself, so only the first instance survives.
        if (GameObject.Find("DontDestroyOnLoad::" + this.name))
        {
            Destroy(gameObject);
        }
        else
        {
            name = "DontDestroyOnLoad::" + name;
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// With ShowLoadScreen false the scene loads at once; with ChangeMusic false the current music
    /// keeps playing, as ResetRoom uses it.
    /// </summary>
    public void LoadLevelWithName(string levelName, bool ShowLoadScreen = true, bool ChangeMusic = true)
    {
        _nextScene = levelName;
        ShowLoading(ShowLoadScreen, ChangeMusic);
    }

    public void LoadChapterNumber(int ChapterIndex)
    {
        ChapterProperty _chapterProperty = Resources.Load<ChapterProperty>("ChapterProperty");
        LoadLevelWithName(_chapterProperty.GetChapterName(ChapterIndex));
    }

    public void ResetRoom()
    {
        // Restores normal speed first, in case the game is paused, then reloads the active scene
        // without changing music.
        Time.timeScale = 1.0f;
        _nextScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        LoadLevelWithName(_nextScene, true, false);
    }

    public void Exit()
    {
        try
        {
            // Saves before quitting; if saving throws, the app still quits and the exception is
            // rethrown.
            _config.SaveAllData();
            Application.Quit();
        }
        catch
        {
            Application.Quit();
            throw;
        }
    }

    private void ShowLoading(bool ShowLoadScreen, bool ChangeMusic)
    {
        // Requests made while the cover is showing are dropped.
        if (_state != ScreenStatus.Show)
        {
            SceneTimers _timer = GetSceneInfo(_nextScene);
            // The config picks the music index from the target scene's index, its number of tracks
            // and the number of scenes.
            int _musicNumber = _config.GetMusicNumber(GetSceneNumber(_nextScene), _timer.Musics.Length, SceneInfo.Length);
            if (_config.GetEffect())
            {
                _audio.SetSubEffect(false);
            }
            if (ChangeMusic && _timer.Musics[_musicNumber] != null)
            {
                // The fade uses the target scene's WaitingTime and the current scene's
                // WaitingExitTime.
                _audio.SetMusic(_timer.Musics[_musicNumber], _timer.WaitingTime, GetSceneInfo(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name).WaitingExitTime);
            }
            if (ShowLoadScreen)
            {
                // On this path only the animator state changes; the scene load is not started
                // here.
                _state = ScreenStatus.Show;
                _config.SaveAllData();
                _anim.SetInteger("State", (int)_state);
            }
            else
            {
                LoadNextScene();
                _state = ScreenStatus.None;
            }
        }
    }

    private void LoadNextScene()
    {
        if (_nextScene != string.Empty)
        {
            StartCoroutine(LoadLevel(_nextScene));
        }
    }

    private void LoadScreenDissmised()
    {
        if (EvnDissmised != null)
        {
            EvnDissmised();
        }
    }

    public void DismissLoading()
    {
        if (_state != ScreenStatus.Hide)
        {
            if (_config.GetEffect())
            {
                _audio.SetSubEffect(true);
            }
            // From None, the animator is sent None before the state becomes Hide; from Show, it is
            // sent Hide.
            if (_state == ScreenStatus.None)
            {
                _anim.SetInteger("State", (int)_state);
                _state = ScreenStatus.Hide;
            }
            else
            {
                _state = ScreenStatus.Hide;
                _anim.SetInteger("State", (int)_state);
            }
            // SleepMode true leaves sleep to the system; false keeps the screen awake.
            if (GetSceneInfo(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name).SleepMode)
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            Time.timeScale = 1;
        }
    }

    public void FastLoad(string levelName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
    }

    private IEnumerator LoadLevel(string sceneName)
    {
        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        if (!async.isDone)
        {
            yield return null;
        }
    }

    private SceneTimers GetSceneInfo(string Target)
    {
        for (int i = 0; i < SceneInfo.Length; i++)
        {
            if (SceneInfo[i].SceneName == Target)
            {
                return SceneInfo[i];
            }
        }
        // An unknown name gets the first entry, so SceneInfo must not be empty.
        return SceneInfo[0];
    }

    private int GetSceneNumber(string Target)
    {
        for (int i = 0; i < SceneInfo.Length; i++)
        {
            if (SceneInfo[i].SceneName == Target)
            {
                return i;
            }
        }
        // Returns 0 when nothing matches, which agrees with GetSceneInfo's fallback to the first
        // entry.
        return 0;
    }

    /// <summary>
    /// Settings for one scene, matched by SceneName: fade timings, whether the screen may sleep,
    /// and its music tracks.
    /// </summary>
    [System.Serializable]
    public class SceneTimers
    {
        public string SceneName;
        public float WaitingTime;
        public float WaitingExitTime;
        public bool SleepMode;
        public AudioClip[] Musics;
    }
}
