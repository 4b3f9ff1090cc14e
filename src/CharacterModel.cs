using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player on the player prefab: its lives, its level (1 to 6) and the moves the swipes give it.
/// The intro starts the level, and swipes count from then until the lives run out.
/// </summary>
public class CharacterModel : MonoBehaviour
{
    public static CharacterModel instance;

    public LWFSprite lwfSprite;
    public int lives = 3;
    public int currentLevel { get; private set; }
    public ControlScheme controlScheme { get; private set; }

    public List<string> swipeHistory { get; private set; } // the last ten swipes

    private float introDuration = 1f;
    private float moveDuration = 0.2f;
    private float jumpHeight = 3f;
    private float laneHeight = 3f;
    private float punchReach = 2f;
    private bool canSwipe;
    private int lane = 1; // on a vehicle: 0 bottom, 1 middle, 2 top
    private Vector3 spritePosition;

    void Awake()
    {
        instance = this;
        currentLevel = 1;
        controlScheme = ControlScheme.OnFoot;
        canSwipe = false;
        swipeHistory = new List<string>();
        spritePosition = lwfSprite.transform.localPosition;
    }

    public void PlayIntro()
    {
        StartCoroutine(IntroAnimation());
    }

    IEnumerator IntroAnimation()
    {
        // The sprite runs in from the left edge of the screen to its place.
        float screenEdgeX = -Camera.main.orthographicSize * Camera.main.aspect;
        lwfSprite.transform.position = new Vector3(screenEdgeX, lwfSprite.transform.position.y, lwfSprite.transform.position.z);
        ToolScript.MoveTo(lwfSprite.gameObject, RestPosition(), introDuration);

        yield return new WaitForSeconds(introDuration);

        StageController.instance.UnPauseLevel();
        canSwipe = true;
    }

    public bool CanSwipe()
    {
        return canSwipe && lives > 0;
    }

    // On foot it jumps; on a vehicle it moves one lane up.
    public void SwipeUp()
    {
        if (!CanSwipe()) return;

        if (controlScheme == ControlScheme.OnFoot)
            MoveAndBack(Vector3.up * jumpHeight);
        else
            ChangeLane(1);
    }

    // On foot it dives; on a vehicle it moves one lane down.
    public void SwipeDown()
    {
        if (!CanSwipe()) return;

        if (controlScheme == ControlScheme.OnFoot)
            MoveAndBack(Vector3.down * jumpHeight);
        else
            ChangeLane(-1);
    }

    // punches forward
    public void SwipeRight()
    {
        if (!CanSwipe()) return;

        MoveAndBack(Vector3.right * punchReach);
    }

    // punches back, at the wolf
    public void SwipeLeft()
    {
        if (!CanSwipe()) return;

        MoveAndBack(Vector3.left * punchReach);
        WolfModel.instance.AttackWolf();
    }

    public void AddSwipeHistory(string iDirection)
    {
        swipeHistory.Add(iDirection);
        if (swipeHistory.Count > 10)
            swipeHistory.RemoveAt(0);
    }

    public void ChangeControlScheme(ControlScheme iScheme)
    {
        controlScheme = iScheme;
        lane = 1;
        ToolScript.MoveTo(lwfSprite.gameObject, RestPosition(), moveDuration);
    }

    // From the Plane level on, the character rides a vehicle.
    public void UpgradePlayer()
    {
        if (currentLevel < 6)
            currentLevel++;

        if (currentLevel >= 4)
            ChangeControlScheme(ControlScheme.OnVehicle);
    }

    public void RemoveLife()
    {
        if (lives == 0) return;

        lives--;
        if (lives == 0)
        {
            canSwipe = false;
            WolfModel.instance.PauseWolves(true);
            GameManager.instance.PlayerDead();
        }
    }

    // A life added after a death is the revive.
    public void AddLife()
    {
        lives++;
        if (lives == 1)
        {
            canSwipe = true;
            WolfModel.instance.PauseWolves(false);
        }
    }

    private Vector3 RestPosition()
    {
        return spritePosition + Vector3.up * ((lane - 1) * laneHeight);
    }

    private void ChangeLane(int iStep)
    {
        lane = Mathf.Clamp(lane + iStep, 0, 2);
        ToolScript.MoveTo(lwfSprite.gameObject, RestPosition(), moveDuration);
    }

    private void MoveAndBack(Vector3 iOffset)
    {
        Vector3 restPosition = RestPosition();
        ToolScript.MoveTo(lwfSprite.gameObject, restPosition + iOffset, moveDuration, 0f, EZAnimation.EASING_TYPE.Linear, null, (EZAnimation anim) =>
        {
            ToolScript.MoveTo(lwfSprite.gameObject, restPosition, moveDuration);
        });
    }
}
