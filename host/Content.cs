// The Resources content and the game's data assets, made in code with blank placeholder art and sound.
using UnityEngine;

public static class Content
{
    public static PowerupData_CS PowerupData;
    public static MeteorsData_CS MeteorsData;
    public static WavesData_CS WavesData;

    public static void Register()
    {
        PowerupData = ScriptableObject.CreateInstance<PowerupData_CS>();
        MeteorsData = ScriptableObject.CreateInstance<MeteorsData_CS>();
        WavesData = ScriptableObject.CreateInstance<WavesData_CS>();
    }
}
