using UnityEngine;

public static class LevelScene
{
    public static void Build()
    {
    }
}
