/*
 * Debug button that looks up every Player-tagged object one second after start, then gives each
 * one's Player component playerExpGain experience on every click.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AddAwardsDebug : MonoBehaviour
{
    [SerializeField]
    private int playerExpGain;

    private GameObject[] heroes;
    private Button myButton;



    private void Start()
    {
        StartCoroutine(StartWithDelay());
    }


    private IEnumerator StartWithDelay()
    {
        // The search runs only after this one-second delay, and the click listener is added only
        // then, so clicks made earlier do nothing.
        yield return new WaitForSeconds(1f);
        heroes = GameObject.FindGameObjectsWithTag("Player");

        myButton = this.GetComponent<Button>();

        myButton.onClick.AddListener(AddPlayerExp);
    }

    public void AddPlayerExp()
    {

        Player[] player = new Player[heroes.Length];

        for (int i = 0; i < heroes.Length; i++)
        {
            player[i] = heroes[i].GetComponent<Player>();
            player[i].AddPlayerExp(playerExpGain);
        }
    }
}
