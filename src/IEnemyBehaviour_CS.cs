/// <summary>
/// Minimal contract for enemy behaviours: one call to move and one to stop.
/// </summary>
public interface IEnemyBehaviour_CS {
    void Move();
    void Stop();
}
