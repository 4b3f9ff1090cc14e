// StageController casts stages to array indices, so StageID values start at one.
public enum StageID
{
    Run = 1,
    Skateboard,
    Boat,
    Plane,
    Rocketship,
    Spaceship,
}
