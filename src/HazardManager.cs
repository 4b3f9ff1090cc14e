/*
 * Spawns hazards as the player covers distance, drawing them from prebuilt chains for each stage.
 * InitializeHazardLists builds every chain once at Start. Update compares the distance covered
 * since the last spawn with hazardDistance, then calls SetNextHazard and CreateHazard in that
 * order, so each spawned hazard takes the kind just read from the current chain node. When a chain
 * runs out, SetNextHazard picks another one at random from the current stage's list. UpgradeStage,
 * ResetHazards and the pause methods change which list is used, the starting gap and whether
 * spawning runs, while StageController supplies the distance and holds the spawned objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HazardManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so instance is null to any caller that runs before this component's Start.
    /// </summary>
    static HazardManager sharedInstance;
    public static HazardManager instance
    {
        get
        {
            return sharedInstance;
        }
    }

    /// <summary>
    /// Indexed by stage: 0 to 2 feed the run, skateboard and boat chains, and 3 to 5 feed the
    /// plane, rocketship and spaceship chains, so each array needs at least six entries. Min, Mid
    /// and Max are the three gap sizes the chains choose from.
    /// </summary>
    public float[] distanceMin;
    public float[] distanceMid;
    public float[] distanceMax;
    /// <summary>
    /// Distance that must be covered after the last spawn before the next one. The values set here,
    /// in UpgradeStage and in ResetHazards only cover the gap to a stage's first hazard. After
    /// that, SetNextHazard overwrites it with the gap stored on each node, and a gap of 0 makes
    /// CreateHazard spawn the next hazard at once.
    /// </summary>
    public float hazardDistance = 20;
    public GameObject hazardPrefab;
    private List<GameObject> hazards = new List<GameObject>();
    /// <summary>
    /// Gate for Update: false until InitializeHazards runs, and false again while paused.
    /// </summary>
    private bool isCreatingHazards;

    private List<HazardList> runHazardChunks = new List<HazardList>();
    private List<HazardList> skateboardHazardChunks = new List<HazardList>();
    private List<HazardList> boatHazardChunks = new List<HazardList>();
    private List<HazardList> planeHazardChunks = new List<HazardList>();
    private List<HazardList> rocketshipHazardChunks = new List<HazardList>();
    private List<HazardList> spaceshipHazardChunks = new List<HazardList>();
    /// <summary>
    /// Points at one of the six lists above; SetNextHazard picks chains only from this one.
    /// </summary>
    private List<HazardList> currentStageHazardChunks;
    private StageController stageController;
    /// <summary>
    /// Kind handed to the next spawned hazard, written by SetNextHazard just before each
    /// CreateHazard.
    /// </summary>
    private HazardID nextHazard = HazardID.Jump;
    private float distanceTravelled;
    /// <summary>
    /// Distance reading at the most recent spawn or stage change, used as the start of the current
    /// gap.
    /// </summary>
    private float lastHazard;
    /// <summary>
    /// Node to spawn next within the chain in progress; null means no chain is running and
    /// SetNextHazard must pick a new one.
    /// </summary>
    private HazardListNode currentHazard;

    // Use this for initialization
    void Start()
    {
        sharedInstance = this;
        stageController = StageController.instance;
        // The chains are built here, so the distance arrays must be filled in before Start.
        InitializeHazardLists();
    }
	
    // Update is called once per frame
    void Update()
    {
        if (isCreatingHazards == true)
        {
            distanceTravelled = StageController.instance.GetDistanceTravelled();

            // lastHazard is set to the reading at spawn time, not to lastHazard plus the gap, so
            // any overshoot is dropped. With lastHazard 0 and a gap of 20, a reading of 23 spawns
            // a hazard, and the next gap is measured from 23.
            if ((distanceTravelled - lastHazard) >= hazardDistance)
            {
                // Order matters: SetNextHazard loads the kind and the following gap, then
                // CreateHazard uses that kind.
                SetNextHazard();
                CreateHazard();
                this.lastHazard = distanceTravelled;
            }
        }
    }

    public virtual void UpgradeStage(StageID newStage)
    {
        // Restarting the gap from here and dropping the current chain makes the next spawn come
        // from the new stage's list after the fixed gap set below, instead of finishing a chain
        // from the old stage.
        this.lastHazard = distanceTravelled;
        currentHazard = null;

        // A stage value not matched below, such as the run stage, leaves both the list and the gap
        // as they were.
        if (newStage == StageID.Skateboard)
        {
            currentStageHazardChunks = skateboardHazardChunks;
            this.hazardDistance = 105;
        }
        if (newStage == StageID.Boat)
        {
            currentStageHazardChunks = boatHazardChunks;
            this.hazardDistance = 135;
        }
        if (newStage == StageID.Plane)
        {
            currentStageHazardChunks = planeHazardChunks;
            this.hazardDistance = 135;
        }
        if (newStage == StageID.Rocketship)
        {
            currentStageHazardChunks = rocketshipHazardChunks;
            this.hazardDistance = 165;
        }
        if (newStage == StageID.Spaceship)
        {
            currentStageHazardChunks = spaceshipHazardChunks;
            this.hazardDistance = 195;
        }
    }

    public virtual void InitializeHazards()
    {
        // Starts spawning with the run chains; the first hazard comes once hazardDistance has been
        // covered since lastHazard.
        isCreatingHazards = true;
        currentStageHazardChunks = runHazardChunks;
    }

    public virtual void PauseHazards()
    {
        // Only stops Update from spawning; lastHazard and the chain in progress are kept, so
        // unpausing resumes the same chain.
        isCreatingHazards = false;
    }

    public virtual void UnpauseHazards()
    {
        isCreatingHazards = true;
    }

    public virtual void ResetHazards()
    {
        // Clearing currentHazard and setting lastHazard back to 0 with the run stage's gap of 20
        // returns spawning to its starting state, and the existing hazard objects are removed
        // through StageController.
        isCreatingHazards = true;
        currentHazard = null;
        StageController.instance.DeleteHazards();

        //set back to run stage
        lastHazard = 0;
		hazardDistance = 20;
		currentStageHazardChunks = runHazardChunks;
    }

    // Create a hazard
    protected virtual GameObject CreateHazard()
    {
        // Every hazard is the same prefab placed at one fixed spawn point; only the kind passed to
        // SetHazard makes hazards differ. With no prefab nothing is spawned and null is returned,
        // but a zero gap still advances the chain below.
        GameObject newHazard = hazardPrefab;

        GameObject newHazardObject = null;

        if (newHazard != null)
        {
            newHazardObject = GameObject.Instantiate(newHazard);

            if (newHazardObject != null)
            {
                newHazardObject.transform.position = new Vector3(30, 0, -2);

                HazardScript newHazardScript = newHazardObject.GetComponent<HazardScript>();

                // Without a HazardScript the object is still placed and registered, just without a
                // kind set on it.
                if (newHazardScript != null)
                {
                    newHazardScript.SetHazard(nextHazard);
                }

                // StageController takes over the object, and DeleteHazards in ResetHazards clears
                // the objects through it.
                StageController.instance.AddHazard(newHazardObject);
            }
        }

        // A zero gap means the next node spawns together with this one, so it is spawned in the
        // same call by recursion. For FlyBreakUp(0), FlyBreakDown(0), FlyBreakMiddle(mid), the
        // first call spawns FlyBreakUp, recurses for FlyBreakDown, then recurses for
        // FlyBreakMiddle, whose gap is not 0. All three appear in one frame, and the next spawn
        // waits distanceMid. The null check stops at the end of a chain, so a zero gap on a last
        // node does not pull in the next chain's head.
        if (currentHazard != null && hazardDistance == 0)
        {
            SetNextHazard();
            CreateHazard();
        }

        return newHazardObject;
    }

    /// <summary>
    /// Builds every chain once. A node's distance is the gap after that hazard, and the last node's
    /// distance is the gap before the next chain starts. The lists hold references, so a chain is
    /// reused each time it is picked, and currentHazard walks it without changing it.
    /// </summary>
    void InitializeHazardLists()
    {
        // Ground stages: i is 0 for run, 1 for skateboard and 2 for boat, serving both as the list
        // selector and as the index into the distance arrays. Not every chain goes to every stage:
        // run gets 9 chains and never BreakUp or BreakDown, skateboard gets all 15, and boat gets
        // 13, lacking the lone Jump and lone Dive.
        for (int i = 0; i < 3; i++)
        {
            HazardList currentList;
            HazardListNode currentHead;

            // Example with i at 0: a Jump, then after distanceMin[0] a Dive, then after
            // distanceMin[0] another Dive, then distanceMid[0] before the next chain.
            currentList = new HazardList(HazardID.Jump, distanceMin[i]);
            currentHead = currentList.GetHead();
            // AddToHazardLists returns the node it appended, so currentHead holds the tail here
            // despite its name.
            currentHead = AddToHazardLists(currentHead, HazardID.Dive, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.Dive, distanceMid[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.Jump, distanceMin[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.BreakAll, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.Dive, distanceMid[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            // Single-node chains: the one distance is the gap before the next chain.
            currentList = new HazardList(HazardID.Jump, distanceMid[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.Dive, distanceMid[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);

            // The lone BreakUp and BreakDown chains use the long gap distanceMax and go to
            // skateboard and boat only.
            currentList = new HazardList(HazardID.BreakUp, distanceMax[i]);
            currentHead = currentList.GetHead();
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.BreakDown, distanceMax[i]);
            currentHead = currentList.GetHead();
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.BreakUp, distanceMax[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.BreakDown, distanceMid[i]);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.BreakDown, distanceMax[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.BreakUp, distanceMid[i]);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.Dive, distanceMax[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.BreakUp, distanceMid[i]);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.Jump, distanceMax[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.BreakDown, distanceMid[i]);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            // BreakAll, then a Jump after distanceMid, then distanceMin before the next chain.
            currentList = new HazardList(HazardID.BreakAll, distanceMid[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.Jump, distanceMin[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.Jump, distanceMin[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.Dive, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.BreakAll, distanceMid[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.BreakAll, distanceMin[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.Jump, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.BreakAll, distanceMax[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.Dive, distanceMid[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            // Five hazards spaced by distanceMin, then distanceMid before the next chain.
            currentList = new HazardList(HazardID.BreakAll, distanceMin[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.BreakAll, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.Jump, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.Dive, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.BreakAll, distanceMid[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.Jump, distanceMin[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.Jump, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.BreakAll, distanceMid[i]);
            if (i == 0)
                runHazardChunks.Add(currentList);
            if (i == 1)
                skateboardHazardChunks.Add(currentList);
            if (i == 2)
                boatHazardChunks.Add(currentList);
        }

        //plane
        for (int i = 3; i < 6; i++)
        {
            // Flying stages: i is 3 for plane, 4 for rocketship and 5 for spaceship, and all 14
            // chains below go to that stage's list. Gaps of 0 make CreateHazard spawn the next
            // node in the same frame, so nodes joined by zeros act as one group.
            HazardList currentList;
            HazardListNode currentHead;

            // Spawns FlySolidUp with FlySolidMiddle and waits distanceMin, then FlySolidUp with
            // FlySolidDown and waits distanceMin, then FlySolidMiddle with FlySolidDown and waits
            // distanceMid.
            currentList = new HazardList(HazardID.FlySolidUp, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            // Builds the same chain as the one above; a chain listed twice is picked twice as
            // often by the uniform draw in SetNextHazard.
            currentList = new HazardList(HazardID.FlySolidUp, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlySolidDown, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMid[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            // All three break kinds spawn together, then distanceMid passes before the next chain.
            currentList = new HazardList(HazardID.FlyBreakUp, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakDown, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakMiddle, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlySolidDown, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakDown, distanceMax[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlySolidDown, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlySolidDown, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlySolidUp, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlySolidDown, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlySolidUp, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlyBreakUp, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakDown, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            // Three groups of three hazards each, separated by distanceMid and then distanceMin,
            // with distanceMid before the next chain.
            currentList = new HazardList(HazardID.FlySolidMiddle, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakDown, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakUp, distanceMid[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            currentList = new HazardList(HazardID.FlyBreakUp, 00);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakMiddle, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakDown, distanceMin[i]);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakMiddle, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlyBreakUp, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);

            // A lone FlyBreakMiddle first, then after distanceMin, FlySolidUp and FlySolidDown
            // together.
            currentList = new HazardList(HazardID.FlyBreakMiddle, distanceMin[i]);
            currentHead = currentList.GetHead();
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidUp, 00);
            currentHead = AddToHazardLists(currentHead, HazardID.FlySolidDown, distanceMid[i]);

            if (i == 3)
                planeHazardChunks.Add(currentList);
            if (i == 4)
                rocketshipHazardChunks.Add(currentList);
            if (i == 5)
                spaceshipHazardChunks.Add(currentList);
        }

        // Run is the starting stage; InitializeHazards and ResetHazards select the same list
        // again.
        currentStageHazardChunks = runHazardChunks;
    }

    /// <summary>
    /// Links a new node after endNode and returns it so the caller can keep appending. It replaces
    /// endNode.next, so endNode must be the current tail, or the rest of the chain is cut off.
    /// </summary>
    HazardListNode AddToHazardLists(HazardListNode endNode, HazardID newHazard, float newDistance)
    {
        HazardListNode newNode = new HazardListNode();
        newNode.next = null;
        newNode.hazardType = newHazard;
        newNode.nextHazardDistance = newDistance;
        endNode.next = newNode;

        return newNode;
    }

    void SetNextHazard()
    {
        // A null node means no chain is in progress: at start, after a stage change or reset, or
        // after the last node was consumed.
        if (currentHazard == null)
        {
            if (currentStageHazardChunks != null)
            {
                int count = currentStageHazardChunks.Count;
                // Range with int bounds excludes the upper one, so index runs from 0 to count-1
                // and each chain is equally likely; for example, each run chain has a 1 in 9
                // chance.
                int index = UnityEngine.Random.Range(0, count);

                currentHazard = currentStageHazardChunks[index].GetHead();
            }
        }

        nextHazard = currentHazard.hazardType;
        // The gap stored on the node being spawned becomes the gap to the next spawn.
        hazardDistance = currentHazard.nextHazardDistance;

        // Advancing here means the node just read is the one spawned, and reaching null ends the
        // chain.
        currentHazard = currentHazard.next;
    }
}
