/// <summary>
/// The values are the keys of the stored counts.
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
