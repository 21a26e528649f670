/*
 * Runs a damaging beam from this object to the other player. Start sets the beam prefab's duration
 * and picks the target player. LineAbilityCast spawns the beam as a child and arms it. Update then
 * stretches and aims the beam at the target each frame and deals damage every half second. Once
 * timer reaches abilityDuration the beam object is destroyed and the flag cleared, so a new cast
 * is needed. damageMultiplier is a plain factor on power, not a percentage.
 */
using UnityEngine;

public class LaserLineCaster : MonoBehaviour
{
    //properties werden im Skript [LineAbility] gesetzt
    [HideInInspector] public float abilityDuration;
    [HideInInspector] public float damageMultiplier;
    [HideInInspector] public GameObject lineAbility;
    [HideInInspector] public int abilityLevel;
    [HideInInspector] public float damagePerLevel;

    private ParticleSystem lineAbilityParticle;
    private ParticleSystem currentLine;
    private Transform lineAbilityTransform;

    private GameObject otherPlayer;

    private bool abilityTriggered;
    private float timer;
    private float nextDmg;
    private float distanceToPlayer;


    private GameObject curentLineAbiltyGameObj;
    private CharacterStats characterStats;
    private Animator anim;

    void Start()
    {
        characterStats = GetComponentInParent<CharacterStats>();
        anim = GetComponentInParent<Animator>();

        lineAbilityParticle = lineAbility.GetComponent<ParticleSystem>();
        var main = lineAbilityParticle.main;
        // Written on the prefab's particle system, so every instance spawned in LineAbilityCast
        // starts with this duration.
        main.duration = abilityDuration;

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < players.Length; i++)
        {
            // Keeps the last Player-tagged object whose x position differs from this one's; if
            // none differs, otherPlayer stays null.
            if (players[i].transform.position.x != this.transform.position.x)
            {
                otherPlayer = players[i];
            }
        }
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (abilityTriggered)
        {
            distanceToPlayer = Vector3.Distance(this.transform.position, otherPlayer.transform.position);

            var length = currentLine.shape;
            length.length = distanceToPlayer;

            LookAtOtherPlayer();

            if (Time.time > nextDmg)
            {
                // nextDmg starts at 0, so the first tick lands on the first triggered frame, then
                // one every 0.5 seconds.
                nextDmg = Time.time + 0.5f;
                DealDamage();
            }
        }

        if (curentLineAbiltyGameObj != null)
        {
            if (timer >= abilityDuration && abilityTriggered == true) 
            {   
                abilityTriggered = false;
                Destroy(curentLineAbiltyGameObj);
            }
        }
    }

    private void LookAtOtherPlayer()
    {
        Vector3 targetPosition = otherPlayer.transform.position;
        // Raises the aim point by one unit so the beam targets above the other player's pivot.
        Vector3  offset = new Vector3(0, 1, 0);

        targetPosition += offset;
        lineAbilityTransform.LookAt(targetPosition);
    }

    public void LineAbilityCast()
    {
        Time.timeScale = 1;
        timer = 0;

        curentLineAbiltyGameObj = Instantiate(lineAbility, this.transform.position, Quaternion.identity);
        // Parenting keeps the beam's origin on this object as it moves, so the raycast in
        // DealDamage starts where the beam starts.
        curentLineAbiltyGameObj.transform.SetParent(transform);

        currentLine = curentLineAbiltyGameObj.GetComponent<ParticleSystem>();
        SetParticleSystemLength();
        currentLine.Play();

        lineAbilityTransform = curentLineAbiltyGameObj.transform; //sets the transfomr

        anim.SetTrigger("RightThrow");
        abilityTriggered = true;
    }

    private void SetParticleSystemLength()
    {
        ParticleSystem.ShapeModule shape = currentLine.shape;
        shape.length = Vector3.Distance(this.transform.position, otherPlayer.transform.position);
    }

    private void DealDamage()
    {
        // The beam's forward, set by LookAtOtherPlayer earlier in the same Update, gives the
        // direction; the length is the distance measured there, and every qualifying hit along it
        // takes damage.
        RaycastHit[] hitArray = Physics.RaycastAll(this.transform.position, curentLineAbiltyGameObj.transform.forward, distanceToPlayer);

        foreach (RaycastHit hit in hitArray)
        {
            if (hit.collider.isTrigger)
            {
                continue;
            }

            if (hit.collider.CompareTag("Enemy"))
            {
                Rigidbody rigidbody = hit.collider.GetComponent<Rigidbody>();
                if (!rigidbody)
                {
                    continue;
                }

                EnemyHealth enemyHealth = rigidbody.GetComponent<EnemyHealth>();
                if (!enemyHealth)
                {
                    continue;
                }

                enemyHealth.TakeDamage((int)(CalculateDamage()));
            }
        }
    }

    private float CalculateDamage()
    {
        // Example: power 40 and multiplier 3 give 120 per tick, truncated by the caller.
        return characterStats.power.GetValue() * damageMultiplier;
    }
}
