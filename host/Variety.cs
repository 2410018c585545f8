// The level's variety: the waves, enemies, weapons and bullets, the player's weapons and the bosses,
// each as a prefab in the Resources or data asset where the game's code looks for it.
public static class Variety
{
    public static void Register()
    {
        VarietyWaves.Register();
        VarietyWeapons.Register();
        VarietyBosses.Register();
    }
}
