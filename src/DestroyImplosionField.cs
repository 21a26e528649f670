/*
 * Destroys the implosion field once the ability duration has passed. It reads that duration at
 * Start from the implosion caster on the Player-tagged object with the matching character ID.
 */
using UnityEngine;

public class DestroyImplosionField : MonoBehaviour
{
    private float timer;

    public GameObject implosionField;

    public CharakterID charID;

    private float duration;

    private void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < players.Length; i++)
        {
            Player p1 = players[i].GetComponent<Player>();

            if (p1.GetCharID() == charID)
            {
                PlayerAbilityImplosionCaster caster = players[i].GetComponentInChildren<PlayerAbilityImplosionCaster>();
                duration = caster.abilityDuration;
            }
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // With no matching player, duration stays 0 and the field is removed on the first frame.
        if (timer > duration)
        {
            Destroy(implosionField);
        }
    }
}
