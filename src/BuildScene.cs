/// <summary>
/// Scene identifiers numbered 0 to 2; MainMenu and MainScene are aliases that share CarSelect's
/// value 0.
/// </summary>
public enum BuildScene
{
    CarSelect,
    GameLevel,
    LoadingScene,
    MainMenu = CarSelect, MainScene = CarSelect
}
