/// <summary>
/// Two shield colours: Blue is 0 and Violet is 1.
/// </summary>
public enum ShieldColor
{
    Blue,Violet
}
