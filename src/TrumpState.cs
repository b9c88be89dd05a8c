/// <summary>
/// States of the president's avatar. Avatar sends the number of the first four as "state"; the walk
/// states give "side" as their number minus 4 (left) or minus 7 (right): 0 stands, 1 walks.
/// </summary>
public enum TrumpState
{
    idle = 0,
    Shrink = 1,
    Sit = 2,
    Rage = 3,
    StopLeft = 4,
    WalkLeft = 5,
    StopRight = 7,
    WalkRight = 8
}
