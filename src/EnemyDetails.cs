/*
 * Per-enemy record: its transform, spawn time in round, creation, death, type, attack position.
 */
using UnityEngine;

public class EnemyDetails
{
    public Transform Instance { get; set; }
    public int RoundTimeInSeconds { get; set; }
    public bool Created { get; set; }
    public bool IsDead { get; set; }
    public EnemyType Type { get; set; }
    public int AttackPosition { get; set; }
}
