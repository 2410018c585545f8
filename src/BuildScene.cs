public enum BuildScene
{
    CarSelect,
    GameLevel,
    LoadingScene
}
