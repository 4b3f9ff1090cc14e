using UnityEngine;

/// <summary>
/// A black panel as wide as the HUD camera's view; TweenAcross moves it from the right of the view to
/// the left, covering the view at the half of the time.
/// </summary>
public class BlackBoxScript : MonoBehaviour
{
    public void TweenAcross(float time)
    {
        Camera hudCamera = HudManager.instance.hudCamera;
        Vector3 across = Vector3.right * hudCamera.orthographicSize * hudCamera.aspect * 2f;
        Vector3 centre = hudCamera.transform.position - transform.parent.position;
        centre.z = transform.localPosition.z;

        transform.localPosition = centre + across;
        ToolScript.MoveTo(gameObject, centre - across, time);
    }
}
