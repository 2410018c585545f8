using UnityEngine;

/// <summary>
/// Module that only marks its holder's shots as cheat shells.
/// </summary>
public class CheatShell_CS : ItemModule_CS
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override bool GetCheatShell()
    {
        return true;
    }
}
