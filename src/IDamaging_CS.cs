/// <summary>
/// Contract for anything that reports a damage amount as a float.
/// </summary>
public interface IDamaging_CS
{
    float GetDamage();
}
