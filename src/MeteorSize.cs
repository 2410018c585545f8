/// <summary>
/// Three meteor sizes, numbered 0 (Small) to 2 (Big).
/// </summary>
public enum MeteorSize
{
    Small, Medium, Big
}
