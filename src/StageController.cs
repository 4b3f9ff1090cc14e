/*
 * Runs the endless side-scrolling level while isScrolling is set: each frame it moves tracked
 * hazards, the ground and two parallax background layers left, adds to distanceTravelled, and
 * fires the stage-change steps when that distance crosses thresholds derived from stageDistances.
 * A change happens in stages. Before the stage ends, the far background and the ground each get a
 * transitional piece with the next stage's piece queued to its right, and the character and
 * hazards are upgraded. At the stage's full length, ChangeStage advances currentStage and its
 * scroll speed. Queued pieces replace the old ones once those scroll far enough off screen, and
 * DestroyLevel and LoadLevel rebuild the first stage from prefabs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, not Awake, so instance is null for other scripts until this component's first
    /// frame.
    /// </summary>
    private static StageController sharedInstance;
    public static StageController instance
    {
        get { return sharedInstance; }
    }

    public StageID currentStage { get; private set; }

    public GameObject bgSprite1;
    public GameObject bgSprite2;
    public GameObject groundSprite;
    private GameObject bgSprite1next = null;
    private GameObject bgSprite2next = null;
    private GameObject groundSpritenext = null;
    private GameObject bgSprite2Trans = null;
    private GameObject groundSpriteTrans = null;
    public float groundSpriteX = 0;
    public float BG2SpriteX = 0;

    public GameObject hazardPrefab;
    public GameObject hazardTestPrefab;
    public GameObject hazardTreePrefab;
    public GameObject hazardVinesPrefab;
    public GameObject hazardWeakTree1Prefab;
    public GameObject hazardWeakTree2Prefab;

    public GameObject[] stageBG1Prefabs;
    public GameObject[] stageBG2Prefabs;
    public GameObject[] stageBG2TransPrefabs; // these are the transitional assets that are moved when the stage switches... they give the illusion that we aren't seeing duplicates of the other set
    public GameObject[] stageGroundPrefabs;
    public GameObject[] stageGroundTransPrefabs;

    public GameObject camera;
    protected Vector3 cameraPosition;

    private float cameraDiff;
    private float cameraLevel;
    private bool cameraMoving;
    private float cameraTimer;

    private float stageDistance;    //current stage distance
    public float[] stageDistances;  //the different distances for each stage
    private float distanceTravelled;
    private float lastHazard;
    public float groundTextureWidth = 2f;
    public float BG1TextureWidth = 75f;
    public float BG1TextureWidthNext = 35f;
    public float BG2TextureWidth = 30f;
    public float BG1ParallaxFactor = 0.1f;
    public float BG2ParallaxFactor = 0.2f;
    public float cameraMoveDuration = 1.0f;
    public float hazardDistance = 10f;
    private Vector3 initPosBG1 = Vector3.zero;
    private Vector3 initPosBG2 = Vector3.zero;
    private Vector3 initPosGround = Vector3.zero; 

    private List<GameObject> hazards = new List<GameObject>();

    public float[] scrollSpeeds;
    public bool isScrolling = false;
    private bool isFlyingStage = false;
    private bool isLastStage = false; // when it's true it means we have nothing else to load and will only transition the bgs until the game is over

    //Variables for creating new BGs for each stage
    public int numStages = 6; // up this number wehn you add a new stage bg
    /// <summary>
    /// Holds a negative value that Update compares against in negated form: with BG1TextureWidth 50
    /// the next near background spawns once the current one's x drops below about 16.7.
    /// </summary>
    private float loadNewBG1;
    private float deleteOldBG1;
    private float newStageGroundDistance;
    private float newStageCharacterDistance;
    private float newStageHazardDistance;
    private float newStagePreparationDistance;
    private float newStageDistance;
    public float newStageBuffer = 200f;
    public bool changingStage = false;
    public bool changingGround = false;
    public float newStageGroundBuffer = 200f;
    public float newStageCharacterBuffer = 200f;
    public float newStageHazardBuffer = 200f;
    /// <summary>
    /// Scroll speed in units per second, taken from scrollSpeeds at the current stage's value minus
    /// one.
    /// </summary>
    private float scrollSpeed = 30.0f;

    protected virtual void Start()
    {
        sharedInstance = this;

        currentStage = StageID.Run;
        // Must run before the positioning below, which reads the BG1TextureWidth it computes.
        SetStageDistanceInfo();

        // Left edge of the orthographic view: with orthographicSize 5 and aspect 1.6 it is -8, so
        // the first near background is placed BG1TextureWidth units to the right of that edge.
        float screenEdgeX = -Camera.main.orthographicSize * Camera.main.aspect;
        initPosBG1 = bgSprite1.gameObject.transform.position;
        initPosBG1.x = screenEdgeX + BG1TextureWidth;
        initPosBG1.y = 2f;
        bgSprite1.gameObject.transform.position = initPosBG1;

        initPosBG2 = bgSprite2.gameObject.transform.position;
        initPosGround = groundSprite.gameObject.transform.position;
        scrollSpeed = scrollSpeeds[0];

        if(camera != null)
        {
            cameraPosition = camera.transform.position;
        }

        // Total vertical drop, 3.8 units, applied to the ground and far background during the
        // Boat-stage camera move.
        cameraDiff = 380*0.01f;
    }

    void Update()
    {
        if (isScrolling)
        {
            ////update hazards scrolling
            foreach (var hazard in hazards)
            {
                // Destroyed hazards stay in the list; the Unity null check skips them on later
                // frames.
                if(hazard == null)
                {
                    continue;
                }

                hazard.gameObject.transform.position += Vector3.left * scrollSpeed * Time.deltaTime;
                if (hazard.transform.position.x <= -30)
                {
                    Destroy(hazard);
                }
            }

            //camera
            if(cameraMoving)
            {
                // Mathf.Lerp clamps its t to 0..1, so cameraLevel slides from 0 to -3.8 over
                // cameraMoveDuration and then holds that value once StopMovingCamera clears
                // cameraMoving.
                cameraTimer += Time.deltaTime;
                cameraLevel = Mathf.Lerp(0.0f, -cameraDiff, (cameraTimer/cameraMoveDuration));
            }

            //ground scrolling
            Vector3 newPosGround = Vector3.zero;
            if (!isFlyingStage)
            {
                newPosGround = groundSprite.gameObject.transform.position + Vector3.left * scrollSpeed * Time.deltaTime;
                newPosGround.y = -9.1f + cameraLevel;
                groundSprite.gameObject.transform.position = newPosGround;
                if (groundSpriteTrans != null)
                {
                    // The transitional ground sits 56.125 units right of the current ground and
                    // the next stage's ground another 56.125 beyond it, so the three scroll as one
                    // strip.
                    newPosGround.x += groundSpriteX;
                    groundSpriteTrans.gameObject.transform.position = newPosGround;
                    if (groundSpritenext != null)
                    {
                        newPosGround.x += 56.125f;
                        if (currentStage == StageID.Boat)
                        {
                            newPosGround.z = -2.1f;
                        }
                        groundSpritenext.gameObject.transform.position = newPosGround;
                    }
                }

                if (changingGround)
                {
                    if (groundSpritenext != null)
                    {
                        // The old ground and the transitional piece are destroyed, and the queued
                        // ground is promoted, only once the old ground reaches x -120; while
                        // changingGround is set the wrap below is skipped.
                        if (groundSprite.gameObject.transform.position.x <= -120)
                        {
                            Destroy(groundSprite.gameObject);
                            Destroy(groundSpriteTrans.gameObject);
                            groundSprite = groundSpritenext;
                            groundSpritenext = null;
                            changingGround = false;
                        }
                    }
                }
                else if (groundSprite.gameObject.transform.position.x <= -15)
                {
                    // Looping ground: on reaching x -15 it moves right by groundTextureWidth, for
                    // example from -15.1 to -13.1 with the default width of 2.
                    if(currentStage == StageID.Boat)
                    {
                        groundSprite.gameObject.transform.position = new Vector3(groundSprite.gameObject.transform.position.x + (groundTextureWidth), -9.1f + cameraLevel, -2.1f);
                    }
                    else
                    {
                        groundSprite.gameObject.transform.position = new Vector3(groundSprite.gameObject.transform.position.x + (groundTextureWidth), -9.1f + cameraLevel, 0);
                    }
                    
                }

            }
            else if (groundSprite.gameObject.activeInHierarchy)
            {
                // On flying stages the last ground keeps scrolling off screen and, on the Plane
                // stage, is deactivated past x -150 instead of wrapping.
                newPosGround = groundSprite.gameObject.transform.position + Vector3.left * scrollSpeed * Time.deltaTime;
                newPosGround.y = -9.1f + cameraLevel;
                groundSprite.gameObject.transform.position = newPosGround;
                if (groundSpriteTrans != null)
                {
                    newPosGround.x += groundSpriteX;
                    groundSpriteTrans.gameObject.transform.position = newPosGround;
                }

                if(groundSprite.gameObject.transform.position.x <= -150 && currentStage == StageID.Plane)
                {
                    groundSprite.gameObject.SetActive(false);
                }
            }

            //1st background scrolling
            Vector3 newPos = bgSprite1.gameObject.transform.position + Vector3.left * scrollSpeed * Time.deltaTime * BG1ParallaxFactor;
            // The near background moves at BG1ParallaxFactor of the scroll speed, 0.1 by default,
            // so it drifts slower than the ground.
            newPos.y = 2f;
            //new bg1 for the next stage
            if (newPos.x < -loadNewBG1 && bgSprite1next == null){
                // The code reads the current stage's prefab at (int)currentStage - 1 and the next
                // stage's at (int)currentStage; on the last stage the current art is instantiated
                // again so the layer keeps repeating.
                if(isLastStage)
                {
                    bgSprite1next = Instantiate(stageBG1Prefabs[(int)currentStage - 1]);
                }
                else
                {
                    bgSprite1next = Instantiate(stageBG1Prefabs[(int)currentStage]);
                }
            }
            bgSprite1.gameObject.transform.position = newPos;
            //update bg next
            if (bgSprite1next != null)
            {
                // The queued background trails BG1TextureWidthNext units to the right and takes
                // over when it crosses the same threshold that triggered its creation.
                newPos.x += BG1TextureWidthNext;
                bgSprite1next.gameObject.transform.position = newPos;
                if(newPos.x < -loadNewBG1 && bgSprite1next != null)
                {
                    Destroy(bgSprite1.gameObject);
                    bgSprite1 = bgSprite1next;
                    bgSprite1next = null;

                    if (currentStage != StageID.Spaceship)
                    {
                        // With stageDistances of 1000 at index currentStage - 1 and 1500 at
                        // currentStage, and a factor of 0.1, BG1TextureWidthNext becomes 125 and
                        // BG1TextureWidth 150.
                        BG1TextureWidthNext = (stageDistances[(int)currentStage] + stageDistances[(int)currentStage-1]) * BG1ParallaxFactor /2;
                        BG1TextureWidth = (stageDistances[(int)currentStage]) * BG1ParallaxFactor;
                    }
                    else
                    {
                        // On the Spaceship stage no further stage follows, so both widths use that
                        // stage's own length.
                        BG1TextureWidthNext = (stageDistances[(int)currentStage - 1]) * BG1ParallaxFactor;
                        BG1TextureWidth = (stageDistances[(int)currentStage - 1]) * BG1ParallaxFactor;
                    }
                    // Dividing by 4 here, against 3 at setup, sets the next trigger: with
                    // BG1TextureWidth 150 the next spawn happens below x 37.5.
                    loadNewBG1 = -BG1TextureWidth / 4;
                }
            }
            

            //2nd background scrolling
            newPos = bgSprite2.gameObject.transform.position + Vector3.left * scrollSpeed * Time.deltaTime * BG2ParallaxFactor;
            // The far background follows cameraLevel like the ground and moves at
            // BG2ParallaxFactor of the scroll speed.
            newPos.y = 1.2f + cameraLevel;
            bgSprite2.gameObject.transform.position = newPos;

            //update bg next
            if (bgSprite2next != null &&  bgSprite2Trans != null)
            {
                // The transitional piece sits BG2SpriteX right of the far background and the next
                // stage's piece twice that far; with BG2TextureWidth 30 these offsets are 60 and
                // 120 units.
                newPos.x += BG2SpriteX;
                bgSprite2Trans.gameObject.transform.position = newPos;
                newPos.x += BG2SpriteX;
                bgSprite2next.gameObject.transform.position = newPos;
            }

            if (changingStage)
            {
                if(bgSprite2next != null && bgSprite2Trans != null)
                {
                    // The swap happens once the old far background reaches x -180; until then
                    // changingStage stays true and the wrap below is suspended.
                    if (bgSprite2.gameObject.transform.position.x <= -180)
                    {
                        Destroy(bgSprite2.gameObject);
                        Destroy(bgSprite2Trans.gameObject);
                        bgSprite2 = bgSprite2next;
                        bgSprite2next = null;
                        changingStage = false;
                    }
                }     
                
            }
            else if (bgSprite2.gameObject.transform.position.x <= -15)
            {
                // Wraps the far background right by BG2TextureWidth, 30 by default, when it
                // reaches x -15.
                bgSprite2.gameObject.transform.position = new Vector3(bgSprite2.gameObject.transform.position.x + BG2TextureWidth, 1.2f + cameraLevel, 0.001f);
            }

            //set up new stage
            distanceTravelled += Time.deltaTime * scrollSpeed;
            ////HAZARDS
            if (distanceTravelled - lastHazard >= hazardDistance)
            {
                lastHazard = distanceTravelled;
            }

            // Distance is scroll speed times time. With stageDistances[0] 1000 and every buffer at
            // 200, the preparation, ground, character and hazard steps fire past 800 and
            // ChangeStage fires past 1000. ChangeStage then extends its own, the preparation and
            // the ground thresholds, while the character and hazard steps push their own
            // thresholds forward.
            if (distanceTravelled > newStagePreparationDistance && !changingStage && !isLastStage)
            {
                PrepareStageChange();
            }

            if (distanceTravelled > newStageGroundDistance && !changingGround && !isFlyingStage)
            {
                PrepareStageGroundChange();
            }

            if (distanceTravelled > newStageCharacterDistance && !isLastStage)
            {
                PrepareStageCharacterChange();
            }

            if (distanceTravelled > newStageHazardDistance && !isLastStage)
            {
                PrepareStageHazardsChange();
            }

            if (distanceTravelled > newStageDistance && !isLastStage)
            {
                ChangeStage();
            }
        }
    }

    private void SetStageDistanceInfo()
    {
        stageDistance = stageDistances[0];
        BG1TextureWidthNext = (stageDistances[0] + stageDistances[1]) * BG1ParallaxFactor/2;
        // With stageDistances of 1000 and 1500 and a factor of 0.1, BG1TextureWidthNext is 125 and
        // BG1TextureWidth is 50, which gives loadNewBG1 of about -16.7.
        BG1TextureWidth = (stageDistances[0]) * BG1ParallaxFactor/2;
        Debug.Log(BG1TextureWidth);

        loadNewBG1 = -BG1TextureWidth / 3;
        deleteOldBG1 = -loadNewBG1 * 2 / 3;

        newStagePreparationDistance = stageDistance - newStageBuffer;
        newStageGroundDistance = stageDistance - newStageGroundBuffer;
        newStageCharacterDistance = stageDistance - newStageCharacterBuffer;
        newStageHazardDistance = stageDistance - newStageHazardBuffer;
        newStageDistance = stageDistance;

        // set BG2SpriteX and groundSpriteX
        BG2SpriteX = BG2TextureWidth * 2;
        // The same spacing that Update and PrepareStageGroundChange use between ground pieces.
        groundSpriteX = 56.125f;

    }

    // ====================================================
    // =============PUBLIC   FUNCTIONS=====================
    // ====================================================
    public virtual void AddHazard(GameObject newHazard)
    {
        // Null hazards are ignored; added ones are scrolled and destroyed by Update.
        if(newHazard != null)
        {
            hazards.Add(newHazard);
        }
    }
    // ====================================================
    // ============END   PUBLIC   FUNCTIONS================
    // ====================================================


    // ====================================================
    // ============PROTECTED FUNCTIONS=====================
    // ====================================================

    protected virtual GameObject CreateHazard()
    {
        GameObject hazard = hazardPrefab;
        GameObject item = null;

        if (hazard != null)
        {
            item = Instantiate(hazard);
            if (item != null)
            {
                // Spawned at x 30, to the right of the view, and destroyed by Update once it
                // reaches x -30.
                item.transform.position = new Vector3(30f, 0f, -2f);
                hazards.Add(item);
            }
        }

        return item;
    }

    private void PrepareStageChange()
    {
        changingStage = true;
        // Creates the pieces only if none are queued; the transitional prefab is taken at the
        // current stage's index and the queued one at the next stage's.
        if(bgSprite2next == null)
        {
            Vector3 pos = bgSprite2.transform.position;
            pos.x = BG2SpriteX + pos.x;
            bgSprite2Trans = Instantiate(stageBG2TransPrefabs[(int)currentStage-1]);
            bgSprite2Trans.transform.position = pos;

            pos.x = BG2SpriteX + pos.x;
            bgSprite2next = Instantiate(stageBG2Prefabs[(int)currentStage]);
            bgSprite2next.transform.position = pos;
        }
    }

    private void PrepareStageGroundChange()
    {
        changingGround = true;
        // Ground pieces exist for stage values up to 3; at exactly 3 only a transitional piece is
        // added with nothing queued, so no swap follows, and later stages add nothing.
        if (groundSpritenext == null && (int)currentStage <= 3)
        {
            Vector3 pos = groundSprite.transform.position;
            pos.x = 56.125f + pos.x;
            groundSpriteTrans = Instantiate(stageGroundTransPrefabs[(int)currentStage - 1]);
            groundSpriteTrans.transform.position = pos;

            if((int)currentStage < 3)
            {
                pos.x = 56.125f + pos.x;
                groundSpritenext = Instantiate(stageGroundPrefabs[(int)currentStage]);
                groundSpritenext.transform.position = pos;
            }
           
        }
    }

    private void PrepareStageCharacterChange()
    {
        CharacterModel.instance.UpgradePlayer();
        // Pushes this threshold by the next stage's length so the upgrade fires once per stage; it
        // runs before ChangeStage increments currentStage.
        newStageCharacterDistance += stageDistances[(int)currentStage];
        // Only the Boat stage lowers the camera: it moves to y 0 while cameraLevel animates to
        // -3.8, and StopMovingCamera ends the animation after cameraMoveDuration.
        if (currentStage == StageID.Boat)
        {
            Debug.Log("Move CAmera down");
            Vector3 newCameraPosition = cameraPosition;
            newCameraPosition.y = 0;
            ToolScript.MoveTo(camera, newCameraPosition, cameraMoveDuration);
            StartCoroutine(StopMovingCamera());

            cameraMoving = true;
            cameraTimer = 0f;
        }
    }

    private void PrepareStageHazardsChange()
    {
        // Hazards are upgraded to the next stage and paused here; ChangeStage unpauses them once
        // the stage actually switches.
        HazardManager.instance.UpgradeStage(currentStage + 1);
        HazardManager.instance.PauseHazards();
        newStageHazardDistance += stageDistances[(int)currentStage];
    }

    // this should unload any unecessary bg sprites
    private void ChangeStage()
    {
        Debug.Log("Stage: "+currentStage+", "+(int)currentStage);
        // Thresholds are advanced by stageDistances[(int)currentStage] before the increment; for
        // example, newStageDistance goes from 1000 to 2500 when that entry is 1500.
        if ((int)currentStage < numStages)
        {
            // set up next stage distances
            newStagePreparationDistance += stageDistances[(int)currentStage];
            newStageDistance += stageDistances[(int)currentStage];
            newStageGroundDistance += stageDistances[(int)currentStage];

            currentStage += 1;
            GooglePlayGamesController.instance.ReportLevelAchievement(currentStage);

            if (currentStage == StageID.Plane)
            {
                isFlyingStage = true;
            }

            if (currentStage == StageID.Spaceship)
            {
                isLastStage = true;
            }

            HazardManager.instance.UnpauseHazards();
            // The new stage's speed uses index (int)currentStage - 1, in line with scrollSpeeds[0]
            // for the first stage.
            scrollSpeed = scrollSpeeds[(int)currentStage - 1];
        }
        Debug.Log("AfterStage: " + currentStage + ", " + (int)currentStage);
        // Unloads assets left unreferenced by the background and ground pieces destroyed during
        // the change.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Clears cameraMoving after the same duration that ToolScript.MoveTo was given, which leaves
    /// cameraLevel at its final value.
    /// </summary>
    protected virtual IEnumerator StopMovingCamera()
    {
        yield return new WaitForSeconds(cameraMoveDuration);
        cameraMoving = false;
    }

    //destroys all the hazards
    public virtual void DeleteHazards()
    {
        //destroy all created hazards
        foreach (var hazard in hazards)
        {
            // Destroys the hazards but keeps them in the list; Update skips the destroyed entries
            // through its null check.
            if (hazard != null)
            {
                Destroy(hazard);
            }
        }
    }
    // ====================================================
    // ============END PROTECTED FUNCTIONS=================
    // ====================================================



    // ====================================================
    // ==============GETTERS/SETTERS=======================
    // ====================================================
    public virtual float GetDistanceTravelled()
    {
        return distanceTravelled;
    }
    // ====================================================
    // ============END GETTERS/SETTERS=====================
    // ====================================================
    // ====================================================
    // ==============UTILITY FUNCTIONS=====================
    // ====================================================

    public virtual void PauseLevel()
    {
        // Update does nothing while isScrolling is false, so this stops scrolling, distance and
        // stage progress.
        isScrolling = false;
    }

    public virtual void UnPauseLevel()
    {
        isScrolling = true;
    }

    public virtual void ResetLevel()
    {
        // LoadLevel itself begins with DestroyLevel, so calling LoadLevel alone also resets the
        // level.
        DestroyLevel();
        LoadLevel();
    }

    /// <summary>
    /// Destroys the level.
    /// </summary>
    public virtual void DestroyLevel()
    {
        // Leaves isScrolling false; neither this method nor LoadLevel restarts scrolling, so
        // UnPauseLevel must follow.
        HazardManager.instance.ResetHazards();
        isScrolling = false;
        if(bgSprite1next != null)
        {
            Destroy(bgSprite1next.gameObject);
        }
        if(bgSprite2next != null)
        {
            Destroy(bgSprite2next.gameObject);
        }
        if(groundSpritenext != null)
        {
            Destroy(groundSpritenext.gameObject);
        }
        if (bgSprite2Trans != null)
        {
            Destroy(bgSprite2Trans.gameObject);
        }
        if (groundSpriteTrans != null)
        {
            Destroy(groundSpriteTrans.gameObject);
        }

        if(bgSprite1 != null)
        {
            Destroy(bgSprite1.gameObject);
        }
        // The near and far backgrounds and the ground are rebuilt from the first stage's prefabs
        // at the positions recorded in Start.
        bgSprite1 = Instantiate(stageBG1Prefabs[0]);
        bgSprite1.gameObject.transform.position = initPosBG1;
        if(bgSprite2 != null) 
        {
            Destroy(bgSprite2.gameObject);
        }
        bgSprite2 = Instantiate(stageBG2Prefabs[0]);
        bgSprite2.gameObject.transform.position = initPosBG2;
        
        if(groundSprite != null)
        {
            Destroy (groundSprite.gameObject);
        }
        groundSprite.gameObject.SetActive(true);
        groundSprite = Instantiate(stageGroundPrefabs[0]);
        groundSprite.gameObject.transform.position = initPosGround;

        distanceTravelled = 0f;
        lastHazard = 0f;
        scrollSpeed = scrollSpeeds[0];

        // Thresholds reuse stageDistance, which SetStageDistanceInfo set to the first stage's
        // length.
        newStagePreparationDistance = stageDistance - newStageBuffer;
        newStageGroundDistance = stageDistance - newStageGroundBuffer;
        newStageCharacterDistance = stageDistance - newStageCharacterBuffer;
        newStageHazardDistance = stageDistance - newStageHazardBuffer;
        newStageDistance = stageDistance;
        BG1TextureWidthNext = (stageDistances[0] + stageDistances[1]) * BG1ParallaxFactor / 2;
        BG1TextureWidth = (stageDistances[0]) * BG1ParallaxFactor;
        loadNewBG1 = -BG1TextureWidth / 3;

        Vector3 newCameraPosition = cameraPosition;
        // Returns the camera to y 3.8 over 0.2 seconds and zeroes cameraLevel, which undoes the
        // Boat-stage drop.
        newCameraPosition.y = 380 * 0.01f;
        ToolScript.MoveTo(camera, newCameraPosition, 0.2f);
        cameraMoving = false;
        cameraTimer = 0f;
        cameraLevel = 0;
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    public virtual void LoadLevel()
    {
        DestroyLevel();
        // Stage flags are reset after DestroyLevel so the next run starts again at Run, with
        // ground looping and stage changes enabled.
        currentStage = StageID.Run;
        isFlyingStage = false;
        isLastStage = false;
        HazardManager.instance.UnpauseHazards();
        changingStage = false;
        changingGround = false;
    }

    // ====================================================
    // ==============END UTILITY FUNCTIONS=================
    // ====================================================

}
