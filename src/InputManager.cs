/*
 * Turns touch input, and mouse input in the editor, into began, moved and ended calls on
 * GameManager, each tagged with a slot index. Slots 0 to maxFingerCount-1 are for touches and the
 * extra last slot is for the mouse, so the arrays are one longer than maxFingerCount. Besides the
 * start and current positions, each call passes a previous position that is refreshed only every
 * PREVIOUS_POSITION_DELTA seconds, plus, on began, the object picked under the point. In the
 * editor, key presses also stand in for swipes and trigger test actions.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    static InputManager sharedInstance;
    public static InputManager instance
    {
        get 
        {
            return sharedInstance;
        }
    }

    /// <summary>
    /// False from Awake; Start turns it on only when running in the editor.
    /// </summary>
    public bool ENABLE_MOUSE { get; private set; }

    // Touch
    public int maxFingerCount;
    protected Vector3[] touchBeginPositions;
    protected Vector3[] previousTouchPositions;
    protected GameObject[] touchGO;
    /// <summary>
    /// prevPositionTimer starts at 0, so the first frame refreshes the previous positions.
    /// </summary>
    private float prevPositionTimer, PREVIOUS_POSITION_DELTA = 0.2f;

    void Awake()
    {
        sharedInstance = this;

        ENABLE_MOUSE = false;
    }

    // Use this for initialization
    void Start()
    {
        // Overrides any value set on the component; with 1, slot 0 is the single touch and slot 1
        // is the mouse.
        maxFingerCount = 1;
        touchBeginPositions = new Vector3[maxFingerCount + 1];
        previousTouchPositions = new Vector3[maxFingerCount + 1];
        touchGO = new GameObject[maxFingerCount + 1];

        if (Application.isEditor == true)
        {
            ENABLE_MOUSE = true; 
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The timer counts down after TouchesUpdate, which resets it to 0.2 once it has reached
        // zero, so previous positions are refreshed about every 0.2 seconds.
        TouchesUpdate();

        if (prevPositionTimer >= 0)
            prevPositionTimer -= Time.deltaTime;

        // Editor-only shortcuts: the arrow keys stand in for swipes, and the other keys directly
        // trigger sounds, death, lives, upgrades, control schemes and wolf pack moves.
        if (UnityEngine.Application.isEditor)
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Q))
            {
                AudioManager.instance.PlaySound(SoundClip.CoinSound);
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.E))
            {
                AudioManager.instance.StopAllMusic();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.Y))
            {
                GameManager.instance.blackBox.TweenAcross(2f);
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.Space))
            {
                print("Dead");
                GameManager.instance.PlayerDead();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow))
            {
                CharacterModel.instance.SwipeUp();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.DownArrow))
            {
                CharacterModel.instance.SwipeDown();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))
            {
                CharacterModel.instance.SwipeLeft();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow))
            {
                CharacterModel.instance.SwipeRight();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.M))
            {
                CharacterModel.instance.ChangeControlScheme(ControlScheme.OnVehicle);
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.N))
            {
                CharacterModel.instance.ChangeControlScheme(ControlScheme.OnFoot);
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.L))
            {
                CharacterModel.instance.AddLife();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.K))
            {
                CharacterModel.instance.RemoveLife();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.P))
            {
                CharacterModel.instance.UpgradePlayer();
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.Comma))
            {
                WolfModel.instance.MoveWolfPack(false);
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.Period))
            {
                WolfModel.instance.MoveWolfPack(true);
            }
        }
    }

    protected void TouchesUpdate()
    {
        bool updatePreviousPosition = false;

        // A moved or held point overwrites its previous position only on refresh frames, so that
        // value lags the current one by up to about 0.2 seconds.
        if (prevPositionTimer <= 0)
        {
            updatePreviousPosition = true;
            prevPositionTimer = PREVIOUS_POSITION_DELTA;
        }

        int fingerCount = Input.touchCount;
        Touch touch;
        Vector3 hitPosition;
        int fingerId;

        // Touches past the limit are ignored, counted in Input's touch order and not by fingerId.
        if (fingerCount > maxFingerCount)
        {
            fingerCount = maxFingerCount;
        }

        for(int i=0;i < fingerCount;i++)
        {
            touch = Input.GetTouch(i);

            fingerId = touch.fingerId;

            hitPosition = touch.position;

            // A new touch sets its previous position to its start, so the first moved call shows
            // no earlier movement. The fingerId bound keeps ids beyond the arrays from being
            // stored.
            if (touch.phase == TouchPhase.Began && fingerId < touchBeginPositions.Length)
            {
                touchBeginPositions[fingerId] = hitPosition;
                TouchBegan(fingerId, hitPosition);

                previousTouchPositions[fingerId] = hitPosition;
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                if (updatePreviousPosition == true && fingerId < previousTouchPositions.Length)
                {
                    previousTouchPositions[fingerId] = hitPosition;
                }

                TouchMoved(fingerId, hitPosition);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                TouchEnded(fingerId, hitPosition);
            }
        }

        // Mouse
        if (ENABLE_MOUSE == true)
        {
            // The mouse uses the extra last slot, after the touch slots 0 to maxFingerCount-1.
            int mouseFingerId = maxFingerCount;
            Vector3 mouseHitPosition = Input.mousePosition;

            // Button press, hold and release map to began, moved and ended, mirroring the touch
            // path.
            if (Input.GetMouseButtonDown(0))
            {
                touchBeginPositions[mouseFingerId] = mouseHitPosition;
                TouchBegan(mouseFingerId, mouseHitPosition);
                previousTouchPositions[mouseFingerId] = mouseHitPosition;
            }
            else if (Input.GetMouseButton(0))
            {
                if (updatePreviousPosition == true)
                {
                    previousTouchPositions[mouseFingerId] = mouseHitPosition;
                }

                TouchMoved(mouseFingerId, mouseHitPosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                TouchEnded(mouseFingerId, mouseHitPosition);
            }
        }

    }

    protected void TouchBegan(int iTouchIndex, Vector3 iTouchPosition)
    {
        // The picked object is stored per slot and passed to GameManager, and it may be null.
        touchGO[iTouchIndex] = PickGameObject(iTouchPosition);

        GameManager.instance.TouchBegan(iTouchIndex, iTouchPosition, touchGO[iTouchIndex]);
    }

    protected void TouchMoved(int iTouchIndex, Vector3 iTouchPosition)
    {
        // Slots out of range are dropped without a call.
        if (iTouchIndex < touchBeginPositions.Length && iTouchIndex < previousTouchPositions.Length)
        {
            GameManager.instance.TouchMoved(iTouchIndex, touchBeginPositions[iTouchIndex], previousTouchPositions[iTouchIndex], iTouchPosition);
        }
    }

    protected void TouchEnded(int iTouchIndex, Vector3 iTouchPosition)
    {
        if (iTouchIndex < touchBeginPositions.Length && iTouchIndex < previousTouchPositions.Length)
        {
            GameManager.instance.TouchEnded(iTouchIndex, touchBeginPositions[iTouchIndex], previousTouchPositions[iTouchIndex], iTouchPosition);
        }
    }

    protected GameObject PickGameObject(Vector2 iTouchPostion)
    {
        GameObject resultGO = null;
        // The HUD camera gets the first pick. If its ray hits anything, only an object tagged
        // TAG_HUD is returned, and a hit on anything else returns null without trying the main
        // camera. Only when the HUD ray hits nothing is the main camera ray tested, for an object
        // tagged TAG_TOUCHABLE.
        Ray ray = HudManager.instance.hudCamera.ScreenPointToRay(iTouchPostion);
        RaycastHit hit;
        Ray ray2 = GameManager.instance.mainCamera.ScreenPointToRay(iTouchPostion);

        // Physics.Raycast
        if (Physics.Raycast(ray, out hit, Mathf.Infinity) == true)
        {
            if (hit.collider.gameObject.tag == ConstScript.TAG_HUD)
            {
                resultGO = hit.collider.gameObject;
            }
        }
        // otherwise
        else
        {
            RaycastHit hit2;

            if (Physics.Raycast(ray2, out hit2, Mathf.Infinity) == true)
            {
                if (hit2.collider.gameObject.tag == ConstScript.TAG_TOUCHABLE)
                {
                    resultGO = hit2.collider.gameObject;
                }
            }
        }

        return resultGO;
    }
}
