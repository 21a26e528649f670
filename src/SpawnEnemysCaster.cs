using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summons enemyCount weaker enemies at random spots around the caster's target, after showing a
/// marker on each spot for castTime.
/// </summary>
public class SpawnEnemysCaster : EnemyAbilityCaster
{
    [Header("Enemy Spawner")]

    [HideInInspector]
    public GameObject enemyToSpawn;
    [HideInInspector]
    public int enemyCount;
    [HideInInspector]
    public float spawnRadius;
    [HideInInspector]
    public EnemyAbility myAbility;

    private EnemyAI enemyAI;
    private int enemyLevel;
    private Animator anim;
    private GameObject[] spawnedHighlighter;
    private Vector3[] positionToSpawnEnemyTo;
    private GameObject[] players;
    private CheckIfEnemysDead checkIfEnemysDead;

    private void Start()
    {
        checkIfEnemysDead = FindObjectOfType<CheckIfEnemysDead>();

        // Arrays are sized from enemyCount once in Start, so enemyCount must be set before Start
        // and later changes are ignored.
        spawnedHighlighter = new GameObject[enemyCount];
        positionToSpawnEnemyTo = new Vector3[enemyCount];

        //Needed for setting a player as target to the enemy when spawned
        players = GameObject.FindGameObjectsWithTag("Player");

        enemyLevel = GetComponent<EnemyCharacter>().GetEnemyClass().level;
        // Summons are five levels below the caster, not below zero: level 12 gives 7, level 3
        // gives 0.
        enemyLevel = Mathf.Clamp(enemyLevel - 5, 0, enemyLevel);

        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
    }

    public override void Cast()
    {
        StartCoroutine(EnemySpawner());
    }

    /// <summary>
    /// Enemies already spawned are kept; only the markers still pending are removed.
    /// </summary>
    public override void Die()
    {
        for (int i = 0; i < spawnedHighlighter.Length; i++)
        {
            Destroy(spawnedHighlighter[i]);
        }
        StopAllCoroutines();
    }

    private IEnumerator EnemySpawner()
    {
        //Play Animation
        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        //Finds random spawn locations
        FindRandomLokations();

        //Creat the highlighter
        for (int i = 0; i < enemyCount; i++)
        {
            // Markers go under the enemy's parent, so they stay in place if the caster moves.
            spawnedHighlighter[i] = Instantiate(highlighter, transform.parent);
            spawnedHighlighter[i].transform.position = positionToSpawnEnemyTo[i];
        }

        //Delay
        yield return new WaitForSeconds(castTime);

        //Destroys the highlighter
        for (int i = 0; i < spawnedHighlighter.Length; i++)
        {
            Destroy(spawnedHighlighter[i]);
        }

        //Spawn enemy
        for (int i = 0; i < positionToSpawnEnemyTo.Length; i++)
        {
            // Each summon goes to a random player, not necessarily the one the caster is
            // targeting.
            SpawnEnemys(positionToSpawnEnemyTo[i]);
        }

        enemyAI.DisAbleCastingState();
    }

    //I take the enemyLevel - 5 so they spawn on a lower lvl than the summoner
    private void SpawnEnemys(Vector3 position)
    {
        GameObject spawnedEnemy = Instantiate(enemyToSpawn, position, Quaternion.identity);
        EnemyCharacter enemyChar = spawnedEnemy.GetComponent<EnemyCharacter>();

        enemyChar.SetLevel(enemyLevel);
        enemyChar.AddCompononetsFromEnemy();
        SetRandomPlayerAsTarget(enemyChar);

        //Adds the spawned enemy to the enemy count if a counter exists
        if(checkIfEnemysDead != null)
        {
            checkIfEnemysDead.AddOneToEnemyCount();
        }
    }

    //It loops X times where X is the amount of enemys to spawn, picking a random position around the target.
    //The array holds all the positions on where to spawn at.
    private void FindRandomLokations()
    {
        for (int i = 0; i < positionToSpawnEnemyTo.Length; i++)
        {
            // Offsets come from a square, not a circle, so corners reach about 1.41 times
            // spawnRadius. Y stays at zero, and repeated casts overwrite the same array.
            float rndX = Random.Range(-spawnRadius, spawnRadius);
            float rndZ = Random.Range(-spawnRadius, spawnRadius);
            positionToSpawnEnemyTo[i].x = enemyAI.selectedTarget.transform.position.x + rndX;
            positionToSpawnEnemyTo[i].z = enemyAI.selectedTarget.transform.position.z + rndZ;
        }
    }

    private void SetRandomPlayerAsTarget(EnemyCharacter enemyChar)
    {
        int rnd = Random.Range(0, players.Length);
        GameObject targetPlayer = players[rnd];

        enemyChar.GetComponent<EnemyAI>().SetTarget(targetPlayer, true);
    }
}
