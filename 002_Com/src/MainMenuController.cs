using UnityEngine;

public class MainMenuController : MonoBehaviour 
{
    public Animator FishAnimator;
    public static bool is_Back_from_result_menu = false;

    private Delegates.NoneValue _delFinishMove;
    private Animator _animator;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void MoveTo(MainMenuStatic.UiStatus MenuType, Delegates.NoneValue CallBack)
    {
        _animator.SetInteger("State", (int)MenuType);
        // A later MoveTo before finishing replaces this, so the earlier callback never runs.
        _delFinishMove = CallBack;
    }

    public void RemoveIntro ()
    {
        _animator.Play ("Main_Menu");
    }

    void MoveFinished () {
        Callback ();
    }

    void Callback()
    {
        if (_delFinishMove != null)
        {
            Delegates.NoneValue finished = _delFinishMove;
            // Cleared before the call, so each callback runs at most once per MoveTo and a
            // callback that moves again keeps the next move's callback.
            _delFinishMove = null;
            finished();
        }
    }
}
