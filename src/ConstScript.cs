using UnityEngine;

public static class ConstScript
{
    public const string TAG_HUD = "HUD";
    public const string TAG_TOUCHABLE = "Touchable";

    // The pause panel sits at the HUD camera's centre when shown, above its view when hidden.
    public static readonly Vector3 PAUSE_POS_IN = new Vector3(1000, 0, -1);
    public static readonly Vector3 PAUSE_POS_OUT = new Vector3(1000, 100, -1);
}
