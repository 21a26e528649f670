/*
 * Empty marker whose transform BossAbilitySpawnEnemy uses as a spawn point and facing.
 */
using UnityEngine;

public class BossAbilitySpawnPosition : MonoBehaviour
{
}
