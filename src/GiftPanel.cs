/*
 * Shows a one-heart gift. Init displays the current heart count, grants a heart, and starts a
 * timer that raises the shown count after two seconds and hides the panel after autoExceptTime + 1
 * seconds in total. Pressing the button hides the panel at once.
 */
using UnityEngine;
using System.Collections;

public class GiftPanel : MonoBehaviour {

    public tk2dButton ExceptButton;
    public SpriteText countText;
    public float autoExceptTime;

    private int count;

    private void Start()
    {
        Camera hudCamera = HudManager.instance.hudCamera;
        ExceptButton.viewCamera = hudCamera;
        ExceptButton.ButtonPressedEvent += ExceptButtonPressedHandler;
    }

    public void Init()
    {
        count = PlayerManager.instance.heart;
        countText.Text = "x" + count;
        PlayerManager.instance.Add1Heart();

        StartCoroutine("AutoExcept");
    }

    private void ExceptButtonPressedHandler (tk2dButton source) {
        // Stopping by name works because Init started the coroutine with the same string name.
        StopCoroutine("AutoExcept");
        GameManager.instance.HideGiftPanel();
    }

    private IEnumerator AutoExcept()
    {
        yield return new WaitForSeconds(2f);
        countText.Text = "x" + (count + 1);
        yield return new WaitForSeconds(autoExceptTime - 1f);
        GameManager.instance.HideGiftPanel();
    }
}
