using System;
using System.Collections.Generic;
using UnityEngine;

public class WolfPackLWFSprite : LWFSprite
{
	public enum Animations
	{
		Run = 0,
		IntroLoop = 1,
		IntroStart = 2,
	};
	
	protected LWFAnimationInfo currentAnimationInfo;
	
	//self-explanatory variables
	public bool overrideDefaultScale;
	public Vector3 spriteScale;
	
	//allAnimations: each level number maps to a set of animations, indexed by the enumerated Animations type.
	protected static Dictionary<int, Dictionary<Animations, LWFAnimationInfo>> allAnimations = new Dictionary<int, Dictionary<Animations, LWFAnimationInfo>>();
	protected static Dictionary<Animations, LWFAnimationInfo> animations;
	protected bool infoInitialized;

	public Animations currentAnimation { get; private set; }
	
	// Use this for initialization
	protected virtual void Awake() 
	{		
		infoInitialized = false;
		InitializeAnimationFlags();
	}
	
	// Use this for initialization
	protected virtual void Start() {
			currentAnimation = Animations.Run;
			
			// Use spriteScale if overrideDefaultScale is enabled on inspector
			if (overrideDefaultScale)
			{
				this.gameObject.transform.localScale = spriteScale;
			}
			// If not then set the scale from spriteXYScale and spriteZScale
			else
			{
				this.gameObject.transform.localScale = new Vector3(spriteXYScale, spriteXYScale, spriteZScale);
			}
			
			if (loadOnStart) 
			{
					Initialize();
			}
			// The handler is added before the intro starts, so the intro's completion is delivered
			// to it.
			animationCompleteDelegate += this.animationCompleteHandler;
			PlayAnimation(Animations.IntroLoop, true);
	}
	
	//animationFlags: indexed by enumerated animation types.
	//each enum is mapped to an LWFAnimationInfo object, 
	//which has more enum attributes.
	public void InitializeAnimationFlags() 
	{
		animations = new Dictionary<Animations, LWFAnimationInfo>();
		
		//read and parse file
		string animationFilePath = animationBytesPath.Remove(animationBytesPath.LastIndexOf("/")+1) + "AnimationFlags";
		// Looks next to the animation bytes, so "Chars/Wolf/wolf" gives
		// "Chars/Wolf/AnimationFlags". With no "/" the path is just "AnimationFlags".
		TextAsset textAsset = (TextAsset) Resources.Load(animationFilePath, typeof(TextAsset));
		if ( textAsset == null ) {
			Debug.LogError("Failed to load animation flag file <" + animationFilePath + ">.");
			return;
		}
		string animationFlagText = textAsset.text;
		foreach ( var row in animationFlagText.Split(new char[] { '\n' }) ) {
			if ( row.Trim() == String.Empty )
				continue;
			var parsedRow = ToolScript.ParseRow(row);
			//parsed format for header: (animation name)(level number)
			var header = parsedRow[0].Trim();
			int level = 1;
			// The level number is the last character of the first column, so only levels 0 to 9
			// fit. If it is not a digit, TryParse writes 0 and the row is stored under level 0.
			var levelString = header[header.Length-1].ToString();
			int.TryParse(levelString, out level);
			// For example, "IntroLoop2" becomes "IntroLoop", stored under level 2.
			header = header.Remove(header.Length-1); //should remove the number at the end

			//check the value parsed in row exists	
			object animationEnum = GetEnum(typeof(Animations), header);
			if ( animationEnum == null ) {
				Debug.LogWarning(header + " is not found in CharacterAnimations");
				continue;
			} 
			var animation = (Animations)animationEnum;
		
			//make sure using Convert so value won't be off
			var startFrame = Convert.ToInt32(parsedRow[1]);
			var frameCount = Convert.ToInt32(parsedRow[2]);		
			var animationInfo = new LWFAnimationInfo(animation, startFrame, frameCount);
			if (!allAnimations.ContainsKey(level) )
			{
				allAnimations[level] = new Dictionary<Animations, LWFAnimationInfo>();	
			}
			// The table is static and shared by every sprite. A repeated name and level row
			// overwrites the earlier one.
			allAnimations[level][animation] = animationInfo;
		}
		infoInitialized = true;
	}
	
	//used to get enum another way. 
	protected object GetEnum(Type enumType, string value1) 
	{
		if (Enum.IsDefined(enumType, value1)) {
			return (Enum.Parse(enumType, value1));
		} 
		return null;
	}			
	
	public void PlayAnimation(Animations anim, bool looped=false)
	{
		var animationInfo = GetLWFAnimationInfo(anim);
		if (animationInfo == null)
		{
			Debug.LogError("<" + anim + "> animation info does not exist");
			return;
		}
		if (looped)
		{
			PlayLoopedClip(animationInfo.startFrame, animationInfo.frameCount);
		}
		else
		{
			PlayClipOnce(animationInfo.startFrame, animationInfo.frameCount);				
		}
		// This is only reached after a clip starts, so a missing animation leaves the current one
		// unchanged.
		currentAnimation = anim;
		currentAnimationInfo = animationInfo;
	}
	
	protected LWFAnimationInfo GetLWFAnimationInfo(Animations anim)
	{
		// Depending on what level you are in, GetLWFAnimationInfo uses allAnimations to get 
		// the right artwork for the model
		
	 	var level = 1;
    		// Without a CharacterModel, level 1 is used.
    		if (CharacterModel.instance != null) 
		{
    	
			level = CharacterModel.instance.currentLevel;
    	
		}
		
		LWFAnimationInfo info = null;
		// A level with no rows, or with rows but no entry for anim, returns null.
		if (allAnimations.ContainsKey(level))
			allAnimations[level].TryGetValue(anim, out info);
		
        	return info;
	}
	
	protected void animationCompleteHandler(int startFrame, int endFrame)
	{
	}
	

	/// <summary>
	/// Frame range of one clip for one level, read from the flag file.
	/// </summary>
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
}
