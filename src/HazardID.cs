/// <summary>
/// The kinds of hazard a HazardScript can carry and name its object after.
/// </summary>
public enum HazardID
{
    Jump,
    Dive,
    BreakAll,
    BreakUp,
    BreakDown,
    FlySolidUp,
    FlySolidMiddle,
    FlySolidDown,
    FlyBreakUp,
    FlyBreakMiddle,
    FlyBreakDown,
}
