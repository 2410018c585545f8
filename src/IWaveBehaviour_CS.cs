/// <summary>
/// Wave behaviours take an enemy and a SetEnemy callback whose options array defaults to null.
/// </summary>
public delegate void SetEnemy(Base_Enemy_CS enemy, object[] options = null);

public interface IWaveBehaviour_CS {
    void SpawnEnemies(Base_Enemy_CS enemy, SetEnemy setFunc);
}
