public enum EnemySize
{
    Big, Medium, Small, Hazard
}
