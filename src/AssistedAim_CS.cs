using UnityEngine;

/// <summary>
/// Module that only turns on assisted aim for its holder.
/// </summary>
public class AssistedAim_CS : ItemModule_CS
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override bool GetAssistedAim()
    {
        return true;
    }


}
