using UnityEngine;

/// <summary>
/// The main camera's component; GameManager keeps it as mainCameraScript.
/// </summary>
public class MainCameraScript : MonoBehaviour
{
}
