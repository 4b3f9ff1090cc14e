/*
 * Extends LWFSprite with named clips for a wolf. On Awake it reads an AnimationFlags text resource
 * that maps each clip, per level, to a start frame and a frame count, storing them in a static
 * table shared by every instance. On Start it sets the scale and plays Run in a loop.
 * PlayAnimation looks up the clip for the character's current level, plays that frame range once
 * or looped, and records it in currentAnimation so other code can react when it ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WolfLWFSprite : LWFSprite
{
    public enum Animations
    {
        Run,
        Knockout,
        Attack,
        PostAttack,
    };

    /// <summary>
    /// Maps level, then clip, to a frame range. Because it is static, loading in any instance adds
    /// or overwrites entries for all instances.
    /// </summary>
    protected static Dictionary<int, Dictionary<Animations, LWFAnimationInfo>> allAnimations = new Dictionary<int, Dictionary<Animations, LWFAnimationInfo>>();

    public Animations currentAnimation { get; private set; }
    protected LWFAnimationInfo currentAnimationInfo;

    public bool overrideDefaultScale;
    public Vector3 spriteScale;

    protected bool infoInitialized;

    protected virtual void Awake()
    {
        infoInitialized = false;
        InitializeAnimationFlags();
    }

    protected virtual void Start()
    {
        currentAnimation = Animations.Run;

        if (overrideDefaultScale)
        {
            gameObject.transform.localScale = spriteScale;
        }
        else
        {
            gameObject.transform.localScale = new Vector3(spriteXYScale, spriteXYScale, spriteZScale);
        }


        if (loadOnStart)
        {
            Initialize();
        }

        animationCompleteDelegate += new LWFAnimationCompleteDelegate(animationCompleteHandler);
        // Awake has already filled the table, so Run can be looked up here.
        PlayAnimation(Animations.Run, true);
    }

    protected static Dictionary<Animations, LWFAnimationInfo> animations;

    public void InitializeAnimationFlags()
    {
        animations = new Dictionary<Animations, LWFAnimationInfo>();

        // The flags file sits in the same Resources folder as animationBytesPath: everything up to
        // its last slash, plus "AnimationFlags"; for example, "Wolf/anim" gives
        // "Wolf/AnimationFlags".
        string filePath = animationBytesPath.Remove(animationBytesPath.LastIndexOf("/") + 1) + "AnimationFlags";

        TextAsset textAsset = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;

        if (textAsset == null)
        {
            Debug.LogError("Failed to load animation flag file <" + filePath + ">.");
            return;
        }

        string fileData = textAsset.text;

        string[] animPairs = fileData.Split('\n');
        foreach (string pair in animPairs)
        {
            if (pair.Trim() == string.Empty) continue;

            string[] rowSplit = ToolScript.ParseRow(pair);

            // Each line holds a name followed by a one-digit level, then a start frame and a frame
            // count; for example, "Attack2,40,12" gives Attack at level 2, from frame 40, for 12
            // frames. When the last character is not a digit, TryParse leaves level at 0 and that
            // character is still removed.
            string animStr = rowSplit[0].Trim();
            int level = 1;
            string lastChar = animStr[animStr.Length - 1].ToString();
            Int32.TryParse(lastChar, out level);
            animStr = animStr.Remove(animStr.Length - 1);

            object enumVal = GetEnum(typeof(Animations), animStr);

            if (enumVal == null)
            {
                Debug.LogWarning(animStr + " is not found in CharacterAnimations");
                continue;
            }

            Animations anim = (Animations)enumVal;

            int startFrame = Convert.ToInt32(rowSplit[1]);
            int frameCount = Convert.ToInt32(rowSplit[2]);
            
            LWFAnimationInfo info = new LWFAnimationInfo(anim, startFrame, frameCount);

            if (!allAnimations.ContainsKey(level))
            {
                allAnimations[level] = new Dictionary<Animations, LWFAnimationInfo>();
            }
            allAnimations[level][anim] = info;
        }

        // Set only once the resource has loaded; a missing file leaves it false.
        infoInitialized = true;
    }

    protected class LWFAnimationInfo
    {
        public Animations animation;
        public int startFrame;
        public int frameCount;

        public LWFAnimationInfo(Animations ani, int strt, int cnt)
        {
            animation = ani;
            startFrame = strt;
            frameCount = cnt;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the name is not a member, and the check is
    /// case-sensitive.
    /// </summary>
    protected object GetEnum(Type enumType, string value1)
    {
        if (Enum.IsDefined(enumType, value1))
            return Enum.Parse(enumType, value1);
        else
            return null;
    }

    // Play animations
    public void PlayAnimation(Animations anim, bool looped = false)
    {
        LWFAnimationInfo info = GetLWFAnimationInfo(anim);

        
        // When no clip exists for this level, nothing plays and currentAnimation keeps its
        // previous value.
        if (info == null)
        {
            Debug.LogError("<" + anim + "> animation info does not exist");
            return;
        }

        if (looped)
        {
            PlayLoopedClip(info.startFrame, info.frameCount);
        }
        else
        {
            PlayClipOnce(info.startFrame, info.frameCount);
        }

        currentAnimation = anim;
        currentAnimationInfo = info;
    }

    protected LWFAnimationInfo GetLWFAnimationInfo(Animations anim)
    {
        int level = 1;
        if (CharacterModel.instance != null)
            level = CharacterModel.instance.currentLevel;
       
        LWFAnimationInfo ret = null;
        // Level comes from the character model, or 1 without one; a level absent from the file
        // gives null.
        if (allAnimations.ContainsKey(level))
            allAnimations[level].TryGetValue(anim, out ret);
        
        return ret;
    }

    protected void animationCompleteHandler(int startFrame, int endFrame)
    {
    }

}
