// Stand-in for 2D Toolkit's tk2dButton: fires ButtonPressedEvent when a press (mouse button 0 going
// down, or a touch beginning) has the button's own collider as the nearest one under it.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public Camera viewCamera;

    public delegate void ButtonHandlerDelegate(tk2dButton source);
    public event ButtonHandlerDelegate ButtonPressedEvent;

    void Update()
    {
        if (viewCamera == null) return;
        if (Input.GetMouseButtonDown(0)) Press(Input.mousePosition);
        for (int i = 0; i < Input.touchCount; i++)
            if (Input.GetTouch(i).phase == TouchPhase.Began) Press(Input.GetTouch(i).position);
    }

    void Press(Vector3 screenPosition)
    {
        RaycastHit hit;
        if (Physics.Raycast(viewCamera.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity) && hit.collider.gameObject == gameObject && ButtonPressedEvent != null)
            ButtonPressedEvent(this);
    }
}
