using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so the sort settings also show in the editor.
/// </summary>
[ExecuteInEditMode]
public class SetSortingLayer_CS : MonoBehaviour
{
    public int sortOrder = 0;
    public string sortingLayerName = "Default";

    // Use this for initialization
    void Start()
    {
        // Needs a Renderer on the same object; settings are applied once, at Start.
        GetComponent<Renderer>().sortingLayerName = sortingLayerName;
        GetComponent<Renderer>().sortingOrder = sortOrder;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
