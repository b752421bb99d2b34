/// <summary>
/// The states a bike can be in: accelerating, braking, idle or crashed.
/// </summary>
public enum BikeState
{
    ACCELERATING,
    BRAKING,
    IDLE,
    CRASHED
}
