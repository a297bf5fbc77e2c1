/*
 * Turns player input into events: every touch that begins this frame raises TapToAttack with its
 * screen position. Player_Jump raises JumpButton unless the chunk generator reports Is_starter.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public event Delegates.VectorTwoValue TapToAttack;
    public event Delegates.NoneValue JumpButton;

    ChunkGenerator _refchunkgenrator;
    private void Awake()
    {
        _refchunkgenrator = FindObjectOfType<ChunkGenerator>();
    }


    public void Player_Jump()
    {
        // A JumpButton handler must already be subscribed when this is called.
        if (!_refchunkgenrator.Is_starter)
            JumpButton();
    }


    private void Update()
    {
        if (Input.touchCount > 0)
            TouchUpdate();
    }

    void MouseUpdate()
    {
        TapToAttack(Input.mousePosition);
    }

    void TouchUpdate()
    {
        // Every touch is checked, so several fingers landing in one frame give several calls.
        for (int i = 0; i < Input.touchCount; i++)
        {
            var phase = Input.GetTouch(i).phase;
            if (phase == TouchPhase.Began)
            {
                TapToAttack(Input.GetTouch(i).position);
            }
        }
    }

}
