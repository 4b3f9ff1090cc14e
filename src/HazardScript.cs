/*
 * Stores a hazard's kind and renames the hazard's object to match that kind.
 */
using UnityEngine;

public class HazardScript : MonoBehaviour
{
    public HazardID hazardType;

    public void SetHazard(HazardID iHazard)
    {
        hazardType = iHazard;
        gameObject.name = iHazard.ToString();
    }
}
