/*
 * Per-object placement data read by the ToolScript UI helpers: in and out positions as fractions
 * of the camera's half-size, an anchor for the collider, and the tween's easing, duration and
 * delay.
 */
using UnityEngine;

public class UILocationInfo : MonoBehaviour
{
    /// <summary>
    /// Values 1 to 9 run across a 3x3 grid, top row first.
    /// </summary>
    public enum Anchor
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 3,
        CenterLeft = 4,
        Center = 5,
        CenterRight = 6,
        BottomLeft = 7,
        BottomCenter = 8,
        BottomRight = 9,
    };

    public Vector3 Pos_IN = Vector3.zero;
    public Vector3 Pos_OUT = Vector3.zero;
    public Vector3 Pos_IN_IPAD = Vector3.zero;
    public Vector3 Pos_OUT_IPAD = Vector3.zero;
    public Anchor anchor = Anchor.Center;

    public float delay;

    public EZAnimation.EASING_TYPE InAnimationType = EZAnimation.EASING_TYPE.Spring;
    public EZAnimation.EASING_TYPE OutAnimationType = EZAnimation.EASING_TYPE.Spring;
    public float animDuration = 0.5f;
    
    public bool isOut{ get; set; }
    
    public void Start()
    {
        isOut = true;
    }
}
