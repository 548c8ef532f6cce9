/// <summary>
/// Twelve scene kinds, whose declaration order fixes their values, from Menu 0 to Missions 11.
/// </summary>
public enum SceneType
{
    Menu,
    Game,
    EndGame,
    Pause,
    ShopEnergy,
    ShopHealth,
    Skins,
    SkinsSprite,
    Challenge,
    Spin,
    Settings,
    Missions
}
