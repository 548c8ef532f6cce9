/// <summary>
/// The values are the keys of the stored counts; Level must stay 0, the key Achievements seeds
/// with the starting level.
/// </summary>
public enum AchievementValueType
{
    Level,
    Games,
    Energy,
    Ads,
    Boosters,
    Obstacles
}
