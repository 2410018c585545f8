using UnityEngine;
/// <summary>
/// Module that turns on axisymmetric shooting and returns the same bonus for every stat.
/// </summary>
public class AxisymmetricSolution_CS : ItemModule_CS
{
    [SerializeField] private float statIncrease = 0.3f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override float getStatMultiplier(Stats stat)
    {
        // The stat argument is ignored; every stat gets statIncrease.
        return statIncrease;
    }

    public override bool GetAxisymmetric()
    {
        return true;
    }
}
