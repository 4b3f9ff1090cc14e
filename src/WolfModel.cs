/*
 * Runs the wolf threat: a pack sprite and a single wolf that periodically runs in and attacks.
 * Update cycles two timers: a 10–15 s cooldown that ends in ShowWolf, then a 3–4 s approach that
 * ends in the Attack clip. AttackWolf lets the player knock the wolf back during that window, and
 * the sprite's completion callback costs a life when Attack plays out. PlayIntro, MoveWolfPack and
 * PauseWolves switch the cycle on and off through isPaused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WolfModel : MonoBehaviour
{
    public static WolfModel instance;
    public WolfLWFSprite wolfLWF;
    public WolfPackLWFSprite wolfPackLWF;

    private float screenEdgeX;

    private bool isPaused;
    
    
    private float attackTimer;
    private float cooldownTimer;
    private SoundClip wolfAttack = SoundClip.soundDogBark;
    private SoundClip wolfPrepareAttack = SoundClip.soundDogGrowl;
    private SoundClip wolfFailAttack = SoundClip.soundDogCry;

    private float[] wolfPackPosY = new float[] { -7, -7, -6, -8, -8, -8};
    private Vector3 posOffScreen = Vector3.one * 1000;
    private Vector3 offscreenOffset = Vector3.left * 10;
    private float wolfZ = -1.3f;
    private float wolfPackZ = -0.8f;
    
    void Awake()
    {
        instance = this;
        wolfLWF.transform.localPosition = posOffScreen;
        wolfPackLWF.transform.localPosition = posOffScreen;
        // Left edge of the main camera's view in world units (for example, size 10 and aspect 1.5
        // give -15); later positions are built from it.
        screenEdgeX = -Camera.main.orthographicSize * Camera.main.aspect;

        wolfLWF.animationCompleteDelegate += AnimationCompletedHandler;
    }


    void Start()
    {
        isPaused = true;

        wolfPackLWF.transform.localPosition = new Vector3(screenEdgeX + 2, wolfPackPosY[0], wolfPackZ);
        wolfPackLWF.PlayAnimation(WolfPackLWFSprite.Animations.IntroLoop, true);

    }


    public void PlayIntro()
    {
        StartCoroutine(IntroAnimation());
    }

    IEnumerator IntroAnimation()
    {
        wolfPackLWF.PlayAnimation(WolfPackLWFSprite.Animations.IntroStart);

        yield return new WaitForSeconds(1.0f);

        // The pack slides 10 units left during the middle second. MoveWolfPack then places it off
        // screen, brings it back and unpauses the attack cycle.
        ToolScript.MoveTo(wolfPackLWF.gameObject, wolfPackLWF.transform.localPosition + Vector3.left * 10, 0.5f);

        yield return new WaitForSeconds(1.0f);
        
        MoveWolfPack(true);

    }


    private Vector3 tmpVector;

    void Update()
    {
        if (isPaused) return;

        // The timers are exclusive: the approach timer runs first, the cooldown runs only while
        // the approach timer is zero, and when both are zero a new cooldown is drawn.
        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;

            //if wolf is in the boat then a catfish has attacked, follow the boat
            if (CharacterModel.instance.currentLevel >= 4)
            {
                tmpVector = wolfLWF.transform.localPosition;
                tmpVector.y = CharacterModel.instance.lwfSprite.transform.localPosition.y;
                // Each frame closes a fraction deltaTime*5 of the remaining vertical gap, about 8%
                // at 60 fps.
                wolfLWF.transform.localPosition = Vector3.Lerp(wolfLWF.transform.localPosition, tmpVector, Time.deltaTime * 5);
            }

            if (attackTimer <= 0)
            {
                if(wolfLWF.currentAnimation == WolfLWFSprite.Animations.Run)
                {
                    wolfLWF.PlayAnimation(WolfLWFSprite.Animations.Attack);
                    AudioManager.instance.PlaySound(wolfAttack);
                }
            }
        }
        else if (cooldownTimer > 0)
        {
            cooldownTimer -= Time.deltaTime;

            if (cooldownTimer <= 0)
            {
                ShowWolf();
                AudioManager.instance.PlaySound(wolfPrepareAttack);
            }
        }
        else
        {
            cooldownTimer = UnityEngine.Random.Range(10.0f, 15.0f);
        }
    }

    public void AttackWolf()
    {
        // This succeeds during the approach or while Attack is playing. Zeroing attackTimer drops
        // the pending attack, and since Knockout replaces Attack, the completion handler removes
        // no life.
        if(attackTimer > 0 || wolfLWF.currentAnimation == WolfLWFSprite.Animations.Attack)
        {
            attackTimer = 0;
            wolfLWF.PlayAnimation(WolfLWFSprite.Animations.Knockout);
            ToolScript.MoveTo(wolfLWF.gameObject, wolfPackLWF.transform.localPosition + Vector3.left * 5, 0.5f);
            AudioManager.instance.PlaySound(wolfFailAttack);
        }

    }

    private void ShowWolf()
    {
        ToolScript.StopAnimation(wolfLWF.gameObject);
        // The wolf starts 10 units left of the screen edge at y -6 and runs to 3 units inside the
        // edge over 1 s; for example, edge -15 gives -25 to -12.
        wolfLWF.transform.localPosition = new Vector3(screenEdgeX + offscreenOffset.x, -6, wolfZ);
        wolfLWF.PlayAnimation(WolfLWFSprite.Animations.Run, true);
        Vector3 goTo = wolfLWF.transform.localPosition - offscreenOffset + Vector3.right * 3;
        ToolScript.MoveTo(wolfLWF.gameObject, goTo, 1);

        // Opens the approach window in which AttackWolf can knock the wolf back.
        attackTimer = UnityEngine.Random.Range(3.0f, 4.0f);
    }

    public void PauseWolves(bool pause)
    {
        // Pausing stops both sprites' playback and freezes the timers in Update; resuming does the
        // reverse.
        if (pause)
        {
            wolfPackLWF.Stop();
            wolfLWF.Stop();
            isPaused = true;
        }
        else
        {
            wolfPackLWF.Play();
            wolfLWF.Play();
            isPaused = false;
        }
    }

    /// <summary>
    /// level indexes wolfPackPosY, so it must be between 1 and 6. Both timers are cleared, so any
    /// pending appearance or attack is dropped.
    /// </summary>
    public void MoveWolfPack(bool moveIn)
    {
        

        int level = 1;
        if (CharacterModel.instance != null)
            level = CharacterModel.instance.currentLevel;

        attackTimer = 0;
        cooldownTimer = 0;

        if (moveIn)
        {
            wolfLWF.PlayAnimation(WolfLWFSprite.Animations.Run, true);
            wolfPackLWF.PlayAnimation(WolfPackLWFSprite.Animations.Run, true);

            // The pack starts 10 units left of the screen edge and slides right to the edge over 1
            // s.
            wolfPackLWF.transform.localPosition = new Vector3(screenEdgeX + offscreenOffset.x, wolfPackPosY[level - 1], wolfPackZ);
            Vector3 goTo = wolfPackLWF.transform.localPosition - offscreenOffset;
            ToolScript.MoveTo(wolfPackLWF.gameObject, goTo, 1);
            isPaused = false;
        }
        else
        {
            Vector3 goTo = wolfPackLWF.transform.localPosition + offscreenOffset;
            ToolScript.MoveTo(wolfPackLWF.gameObject, goTo, 1);
            ToolScript.MoveTo(wolfLWF.gameObject, wolfLWF.transform.localPosition + offscreenOffset, 1);
            isPaused = true;
        }
    }

    void AnimationCompletedHandler(int start, int end)
    {
        // Only a completed Attack matters here: the wolf plays PostAttack, retreats to 5 units
        // left of the pack, and the player loses a life.
        if (wolfLWF.currentAnimation == WolfLWFSprite.Animations.Attack)
        {
            wolfLWF.PlayAnimation(WolfLWFSprite.Animations.PostAttack);
            attackTimer = 0;
            ToolScript.MoveTo(wolfLWF.gameObject, wolfPackLWF.transform.localPosition + Vector3.left * 5, 1);

            
            CharacterModel.instance.RemoveLife();
        }
    }
}
