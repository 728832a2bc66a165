/// <summary>
/// Kinds of egg, one prefab each.
/// </summary>
public enum EnemyType
{
    ToothPick,
    ToothPickShielded,
    ToothPickNoShield,
    Knife,
    Fork
}
