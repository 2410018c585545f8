/// <summary>
/// Contract for objects exposing life and visibility, taking damage with an index, and toggling a
/// flash state.
/// </summary>
public interface IDestructible_CS
{
    float Life { get; }
    bool IsVisible { get;  }

    void SetFlash(bool flash);
    void DecreaseLife(float damage, int idx);
}
