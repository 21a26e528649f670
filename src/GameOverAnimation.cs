/*
 * Plays the game-over animation when a player or the level objective reaches zero health. Players
 * are looked up one second after Start and their OnHealthReachedZero events are subscribed, while
 * the objective is found at once. GameOver hides the ability canvas and disables LevelWinManager.
 * A second later it mutes sound effects, lowers the music and fires the Animator's GameOver
 * trigger.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class GameOverAnimation : MonoBehaviour
{
    public Canvas abilityCanvas;

    public AudioMixer masterMixer;

    /// <summary>
    /// This array has two fixed slots, and SearchForPlayers writes one slot per Player-tagged
    /// object found.
    /// </summary>
    private PlayerStats[] playerStats = new PlayerStats[2];
    private GameObject[] players;

    private Animator anim;
    private LevelWinManager levelWinManager;

    private void Start()
    {

        StartCoroutine(SearchForPlayers());

        StartCoroutine(SearchForObjective());

        anim = this.GetComponent<Animator>();
        levelWinManager = FindObjectOfType<LevelWinManager>();
    }

    private IEnumerator SearchForPlayers()
    {
        yield return new WaitForSeconds(1f);
        players = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < players.Length; i++)
        {
            playerStats[i] = players[i].GetComponent<PlayerStats>();
            playerStats[i].OnHealthReachedZero += StartGameOverAnimation;
        }
    }

    private IEnumerator SearchForObjective()
    {
        LevelObjective objective = FindObjectOfType<LevelObjective>();
        if (objective != null)
        {
            CharacterStats characterStatsScript = objective.GetComponent<CharacterStats>();
            characterStatsScript.OnHealthReachedZero += StartGameOverAnimation;
        }
        yield return new WaitForEndOfFrame();
    }

    private void StartGameOverAnimation()
    {
        StartCoroutine(GameOver());
    }

    private IEnumerator GameOver()
    {
        abilityCanvas.enabled = false;
        levelWinManager.enabled = false;
        yield return new WaitForSeconds(1f);
        // -80 dB is the lowest audio mixer level, which is effectively silence, while the music is
        // only lowered to -20 dB.
        masterMixer.SetFloat("SoundEffectsVol", -80f);
        masterMixer.SetFloat("MusicVol", -20f);
        anim.SetTrigger("GameOver");
    }
}
