/// <summary>
/// States of the spoon, as the animator's "catapult_state" values.
/// </summary>
public enum CatapultStates
{
    Idle,
    Firing
}
