/*
 * Shows a credits panel whose content scrolls upward each frame until it passes MaxVerticalPos,
 * pausing while a mouse button is held. Hide fades every child Text, resets the position and
 * alpha, and only then reports the panel hidden, while Show reports shown at once. Pressing A also
 * opens the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CreditsController : UiPanel
{
    public float MoveSpeed             = 1.5f;
    public float HideSpeed             = 4.0f;
    public RectTransform   Content;
    public Button          CloseButton;
    public float MaxVerticalPos;

    private bool _playerTouch;

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            _playerTouch = true;
        }
        else if(Input.GetMouseButtonUp(0))
        {
            _playerTouch = false;
        }              

        if(Input.GetKeyDown(KeyCode.A))
        {
            Show();
        }
    }

    public override void Show()
    {
        // A scroll or fade still running stops, and the texts show fully again.
        StopAllCoroutines();
        foreach (Text text in Content.GetComponentsInChildren<Text>())
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        Content.localPosition = Vector2.zero;
        CloseButton.interactable = true;
        StartCoroutine(MoveCredit());
        ShowPanelCompleted();
    }

    public override void Hide()
    {
        StopAllCoroutines();
        _playerTouch             = false;
        CloseButton.interactable = false;
        StartCoroutine(ItemsInvisible());
    }

    IEnumerator MoveCredit()
    {
        WaitForEndOfFrame step              = new WaitForEndOfFrame();
        while(true)
        {
            // The shift is a fixed amount per frame along the content's local up, so the scroll
            // speed follows the frame rate.
            if(!_playerTouch)
                Content.Translate(Vector2.up * MoveSpeed);
            if(Content.localPosition.y > MaxVerticalPos)
                break;
            yield return step;

        }
    }

    IEnumerator ItemsInvisible()
    {
        WaitForEndOfFrame step              = new WaitForEndOfFrame();
        yield return step;
        Color             TargetColor       = Color.white;
        Text[]            contents          = Content.GetComponentsInChildren<Text>();
        // Only the first Text is checked. All start at alpha 1 from Show and fade at the same
        // rate, so they finish together. At 60 fps each frame removes about 7% of the alpha, so
        // the fade takes roughly 66 frames. There must be at least one Text.
        while(contents[0].color.a > 0.01f)
        {
            for(int a = 0; a < contents.Length; a++)
            {
                TargetColor      = contents[a].color;
                TargetColor.a    = Mathf.Lerp(TargetColor.a, 0, Time.deltaTime * HideSpeed);
                contents[a].color = TargetColor;
            }
            yield return step;
        }
        // The position and alpha are reset while the panel is already invisible, so the next Show
        // starts from a clean state.
        Content.localPosition = Vector2.zero;
        yield return step;
        for(int a = 0; a < contents.Length; a++)
        {
            TargetColor       = contents[a].color;
            TargetColor.a     = 1;
            contents[a].color = TargetColor;
        }
        yield return step;
        HidePanelCompleted();
    }
}
