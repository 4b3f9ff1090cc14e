/// <summary>
/// Whether swipes make the character jump and dive on foot or change lanes on a vehicle.
/// </summary>
public enum ControlScheme
{
    OnFoot,
    OnVehicle,
}
