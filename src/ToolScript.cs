/*
 * Static helpers shared across the game, in three groups: position and scale tweens that forward
 * to the EZAnimation classes, lenient readers that pull typed values out of JSON-style
 * dictionaries and lists, and UI placement that turns a UILocationInfo's screen-relative positions
 * into world positions. MoveIn and MoveOut combine the first and last groups: GetBakedPosition
 * computes the target from the HUD camera, then the object is either snapped there or tweened by
 * MoveTo. SaveFile uses the string reader to unpack decrypted save data.
 */
using UnityEngine; 

using System.Collections.Generic;
using System;

/// <summary>
/// 	Common Script Manager, this manager provide pubic functions that use for the whole game 
/// </summary> 
public static class ToolScript
{
    //	this functions will move the game object to the position with animation using easyTween
    public static void MoveTo(GameObject iGameObject, Vector3 iPosition, float iDuration)
    {
        MoveTo(iGameObject, iPosition, iDuration, 0f, EZAnimation.EASING_TYPE.Linear, null, null);
    }
    public static void MoveTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay)
    {
        MoveTo(iGameObject, iPosition, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
    }
    public static void MoveTo(GameObject iGameObject, Vector3 iPosition, EZAnimation.EASING_TYPE iEasing, float iDuration, float iDelay)
    {
        MoveTo(iGameObject, iPosition, iDuration, iDelay, iEasing, null, null);
    }
    /// <summary>
    /// Every shorter MoveTo overload ends here. It stops the object's current animation first, so a
    /// new move does not run alongside an older one.
    /// </summary>
    public static void MoveTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
    {
        StopAnimation(iGameObject);

        AnimatePosition.Do(iGameObject, EZAnimation.ANIM_MODE.To, iPosition, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
    }

    //	this functions will scale the game object to the scale with animation using easyTween
    public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration)
    {
        ScaleTo(iGameObject, iScale, iDuration, 0f, EZAnimation.EASING_TYPE.Linear, null, null);
    }
    public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration, EZAnimation.EASING_TYPE iEasingType)
    {
        ScaleTo(iGameObject, iScale, iDuration, 0f, iEasingType, null, null);
    }
    public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay)
    {
        ScaleTo(iGameObject, iScale, iDuration, iDelay, EZAnimation.EASING_TYPE.Linear, null, null);
    }

    /// <summary>
    /// Unlike MoveTo, this does not call StopAnimation, so a scale tween starts alongside whatever
    /// is already running on the object.
    /// </summary>
    public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing, EZAnimation.CompletionDelegate iStartDel, EZAnimation.CompletionDelegate iEndDel)
    {
        AnimateScale.Do(iGameObject, EZAnimation.ANIM_MODE.To, iScale, EZAnimation.GetInterpolator(iEasing), iDuration, iDelay, iStartDel, iEndDel);
    }


    //	this functions will stop game object animation
    public static void StopAnimation(GameObject iGameObject)
    {
        StopAnimation(iGameObject, false);
    }

    //	this functions will stop game object animation
    public static void StopAnimation(GameObject iGameObject, bool iEnd)
    {
        EZAnimator.instance.Stop(iGameObject, iEnd);
    }

    // Splits a comma-separated row into its fields.
    public static string[] ParseRow(string iRow)
    {
        // A plain split with no quoting: any comma divides fields, so a row with two commas gives
        // three fields.
        return iRow.Split(',');
    }

    //Methods reading save file

    public static bool GetBoolFromDict(string iKey, Dictionary<string, object> iDictionary)
    {
        // The typed getters share one pattern. A null dictionary logs an error and then also the
        // missing-key warning. The value is turned into text by concatenating string.Empty, and
        // TryParse fills the result. When the key is absent or the text does not parse, the result
        // is the type's default (false, 0, 0f or DateTime.MinValue); for example, a stored "true"
        // reads as true, while "yes" reads as false.
        if (iDictionary == null)
            Debug.LogError("Dictionary data is null for " + iKey);

        bool result = false;

        // A null stored value becomes an empty string through the concatenation, which fails to
        // parse and so gives false.
        if (iDictionary != null && (iDictionary.ContainsKey(iKey)))
            bool.TryParse(iDictionary[iKey] + string.Empty, out result);
        else
            Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);

        return result;
    }

    public static int GetIntFromDict(string iKey, Dictionary<string, object> iDictionary)
    {
        if (iDictionary == null)
            Debug.LogError("Dictionary data is null for " + iKey);

        int result = 0;

        // For example, a stored "3.5" fails int.TryParse and returns 0; it is not rounded.
        if (iDictionary != null && (iDictionary.ContainsKey(iKey)))
            int.TryParse(iDictionary[iKey] + string.Empty, out result);
        else
            Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);

        return result;
    }

    public static float GetFloatFromDict(string iKey, Dictionary<string, object> iDictionary)
    {
        if (iDictionary == null)
            Debug.LogError("Dictionary data is null for " + iKey);

        float result = 0;

        // float.TryParse without a culture argument uses the current culture, so the decimal
        // separator is read according to the device settings.
        if (iDictionary != null && (iDictionary.ContainsKey(iKey)))
            float.TryParse(iDictionary[iKey] + string.Empty, out result);
        else
            Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);

        return result;
    }

    public static string GetStringFromDict(string iKey, Dictionary<string, object> iDictionary)
    {
        return GetStringFromDict(iKey, iDictionary, true);
    }

    /// <summary>
    /// iShowWarning only silences the missing-key warning; the null-dictionary error is still
    /// logged. The result is never null, because a missing key gives an empty string.
    /// </summary>
    public static string GetStringFromDict(string iKey, Dictionary<string, object> iDictionary, bool iShowWarning)
    {
        if (iDictionary == null)
            Debug.LogError("Dictionary data is null for " + iKey);

        string result = string.Empty;

        if (iDictionary != null && (iDictionary.ContainsKey(iKey)))
            result = iDictionary[iKey] + string.Empty;
        else if (iShowWarning)
            Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);

        return result;
    }

    public static DateTime GetDateTimeFromDict(string iKey, Dictionary<string, object> iDictionary)
    {
        if (iDictionary == null)
            Debug.LogError("Dictionary data is null for " + iKey);

        DateTime result = DateTime.MinValue;

        // A value that does not parse also leaves DateTime.MinValue, the same as a missing key, so
        // callers cannot tell the two cases apart.
        if (iDictionary != null && (iDictionary.ContainsKey(iKey)))
            DateTime.TryParse(iDictionary[iKey] + string.Empty, out result);
        else
            Debug.LogWarning("Key does not exist in Dictionary data:" + iKey);

        return result;
    }

    //Converting sections

    public static Dictionary<string, int> ConvertToIntDictionary(Dictionary<string, object> iDictionary)
    {
        // Every key is kept, and unparseable values become 0 rather than being dropped; for
        // example, {a:"7", b:"x"} gives {a:7, b:0}.
        Dictionary<string, int> result = new Dictionary<string, int>();

        foreach (string key in iDictionary.Keys)
        {
            int param = 0;
            int.TryParse(iDictionary[key] + string.Empty, out param);
            result[key] = param;
        }
        return result;

    }

    public static Dictionary<string, bool> ConvertToBoolDictionary(Dictionary<string, object> iDictionary)
    {
        // Same shape as ConvertToIntDictionary, except that unparseable values become false.
        Dictionary<string, bool> result = new Dictionary<string, bool>();

        foreach (string key in iDictionary.Keys)
        {
            bool param = false;
            bool.TryParse(iDictionary[key] + string.Empty, out param);
            result[key] = param;
        }
        return result;
    }

    public static Dictionary<string, DateTime> ConvertToTimeDictionary(Dictionary<string, object> iDictionary)
    {
        // Same shape again, with unparseable values becoming DateTime.MinValue.
        Dictionary<string, DateTime> result = new Dictionary<string, DateTime>();

        foreach (string key in iDictionary.Keys)
        {
            DateTime param = DateTime.MinValue;
            DateTime.TryParse(iDictionary[key] + string.Empty, out param);
            result[key] = param;
        }
        return result;
    }

    public static List<int> ConvertToIntList(List<object> iList)
    {
        // Order and length follow the input list, and each entry that fails to parse becomes 0.
        List<int> result = new List<int>();

        for (int i = 0; i < iList.Count; i++)
        {
            int param = 0;
            int.TryParse(iList[i] + string.Empty, out param);

            result.Add(param);
        }

        return result;
    }

    public static List<bool> ConvertToBoolList(List<object> iList)
    {
        // Entries that fail to parse become false, so the output length always equals the input
        // length.
        List<bool> result = new List<bool>();

        for (int i = 0; i < iList.Count; i++)
        {
            bool param = false;
            bool.TryParse(iList[i] + string.Empty, out param);

            result.Add(param);
        }

        return result;
    }
    
    
    /// <summary>
    /// Places the object at its baked in-position. It returns early with a log if the object or its
    /// UILocationInfo is missing. Otherwise it snaps there when animDuration is 0 and tweens there,
    /// with the component's easing and delay, for any other duration.
    /// </summary>
    public static void MoveIn(GameObject iGameObject)
    {
        if (iGameObject == null)
        {
            Debug.LogWarning("GameObject is null in GHTool.Move()");
            return;
        }
       
        UILocationInfo uiInfo = iGameObject.GetComponent<UILocationInfo>();
        if (uiInfo == null)
        {
            Debug.LogError(iGameObject.name + " doesn't have UILocationInfo");
            return;
        }
        
        Vector3 position = GetBakedPosition(iGameObject, true);
    

        // With zero duration, the world position is set directly and the object's current world z
        // is kept.
        if (uiInfo.animDuration == 0)
        {
            position.z = iGameObject.transform.position.z;

            iGameObject.transform.position = position;
        }
        else
        {
            

            if (uiInfo != null)
            {
                Vector3 relativePosition = position;

                // The tween target is given as an offset from the parent's world position, and the
                // current local z is kept; for example, baked (5, 2) under a parent at (1, 1)
                // gives (4, 1).
                if (iGameObject.transform.parent != null)
                {
                    relativePosition = position - iGameObject.transform.parent.transform.position;
                    relativePosition.z = iGameObject.transform.localPosition.z;
                }

                ToolScript.MoveTo(iGameObject, relativePosition, uiInfo.InAnimationType, uiInfo.animDuration, uiInfo.delay);
            }
            
        }
        
    }
    
    /// <summary>
    /// Mirrors MoveIn, using the baked out-position instead.
    /// </summary>
    public static void MoveOut(GameObject iGameObject)
    {
        if (iGameObject == null)
        {
            Debug.LogWarning("GameObject is null in GHTool.Move()");
            return;
        }

        UILocationInfo uiInfo = iGameObject.GetComponent<UILocationInfo>();
        if (uiInfo == null)
        {
            Debug.LogError(iGameObject.name + " doesn't have UILocationInfo");
            return;
        }
        
        Vector3 position = GetBakedPosition(iGameObject, false);

        if (uiInfo.animDuration == 0)
        {
            position.z = iGameObject.transform.position.z;

            iGameObject.transform.position = position;
        }
        else
        {
            

            if (uiInfo != null)
            {
                Vector3 relativePosition = position;

                if (iGameObject.transform.parent != null)
                {
                    relativePosition = position - iGameObject.transform.parent.transform.position;
                    relativePosition.z = iGameObject.transform.localPosition.z;
                }

                MoveTo(iGameObject, relativePosition, uiInfo.InAnimationType, uiInfo.animDuration, uiInfo.delay);
            }
            
        }
    }
    
    /// <summary>
    /// Overload that keeps the minimum aspect-ratio rule switched on.
    /// </summary>
    public static Vector3 GetBakedPosition(GameObject iGameObject, bool isIn)
    {
        return GetBakedPosition(iGameObject, isIn, false);
    }
    
    /// <summary>
    /// Converts Pos_IN or Pos_OUT, stored as fractions of the camera's half-height and half-width,
    /// into a world position. It scales by the HUD camera's orthographic size and width, adds the
    /// camera position and keeps the object's z. It then shifts the result so that the chosen
    /// anchor of the collider lands on that point. An object without UILocationInfo gets
    /// Vector3.zero.
    /// </summary>
    public static Vector3 GetBakedPosition(GameObject iGameObject, bool isIn, bool iIgoreMinAspectRatio)
    {
        UILocationInfo uiInfo = iGameObject.GetComponent<UILocationInfo>();
        if (uiInfo == null) return Vector3.zero;
        
        Camera camera;
        
        // Uses the HUD manager's camera when a HUD manager exists; otherwise it looks up the
        // object named "Hud Camera".
        if(HudManager.instance != null) 
            camera = HudManager.instance.hudCamera;
        else
            camera = GameObject.Find("Hud Camera").GetComponent<Camera>();
        
        float cameraHeight = camera.orthographicSize;
        float cameraAspect = camera.aspect;

        float cameraWidth = cameraHeight * cameraAspect;
        

        // Below an aspect of 1.5, the vertical scale shrinks by aspect/1.5, while the width,
        // already computed, stays as it is. For example, size 10 and aspect 1.333 give width 13.33
        // and height 8.89; at aspect 1.78 the height stays 10 and the width is 17.8.
        if (!iIgoreMinAspectRatio && cameraAspect < 1.5f)
        {
            cameraHeight = camera.orthographicSize * cameraAspect / 1.5f;
        }

        Vector3 position = Vector3.zero;
        
        if (isIn) position = uiInfo.Pos_IN;
        else position = uiInfo.Pos_OUT;
        
        // For example, Pos_IN (0.5, -1) with size 10 and aspect 1.78 gives (8.9, -10) before the
        // camera offset is added.
        position.x *= cameraWidth;
        position.y *= cameraHeight;

        position.x += camera.transform.position.x;
        position.y += camera.transform.position.y;
        
        position.z = iGameObject.transform.position.z;

        Collider collider = uiInfo.gameObject.GetComponent<Collider>();
        if (collider != null)
        {
            // Removes the gap between the collider's bounds center and the transform, so the
            // bounds center lands on the point instead of the pivot.
            position -= (collider.bounds.center - collider.transform.position);

            // Each anchor then moves the center inward by the half-extents so that the named edge
            // or corner sits on the point; for TopLeft, the center shifts right and down, putting
            // the bounds' top-left corner there. Center has no branch and stays centered, and
            // without a collider no anchor shift is applied.
            if (uiInfo.anchor == UILocationInfo.Anchor.TopLeft)
            {
                position.x += collider.bounds.extents.x;
                position.y += -collider.bounds.extents.y;
            }
            else if (uiInfo.anchor == UILocationInfo.Anchor.TopRight)
            {
                position.x += -collider.bounds.extents.x;
                position.y += -collider.bounds.extents.y;
            }
            else if (uiInfo.anchor == UILocationInfo.Anchor.BottomLeft)
            {
                position.x += collider.bounds.extents.x;
                position.y += collider.bounds.extents.y;
            }
            else if (uiInfo.anchor == UILocationInfo.Anchor.BottomRight)
            {
                position.x += -collider.bounds.extents.x;
                position.y += collider.bounds.extents.y;
            }
            else if (uiInfo.anchor == UILocationInfo.Anchor.TopCenter)
            {
                position.y += -collider.bounds.extents.y;
            }
            else if (uiInfo.anchor == UILocationInfo.Anchor.CenterLeft)
            {
                position.x += collider.bounds.extents.x;
            }
            else if (uiInfo.anchor == UILocationInfo.Anchor.CenterRight)
            {
                position.x += -collider.bounds.extents.x;
            }
            else if (uiInfo.anchor == UILocationInfo.Anchor.BottomCenter)
            {
                position.y += collider.bounds.extents.y;
            }
        }

        return position;
    }
    
}
