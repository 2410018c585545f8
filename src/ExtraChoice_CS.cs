using UnityEngine;

public class ExtraChoice_CS : ItemModule_CS {

    public ExtraChoice_CS() {}

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override bool GetExtraChoice() {
	return true;
    }
}
