/*
 * On Start, reads the Player's level and, for each entry whose unlock level is at or below it,
 * activates the matching model and hides its paired model if one is set. The arrays are parallel,
 * so levelToUnlock {5, 10} at level 7 affects only index 0.
 */
using UnityEngine;

public class PlayerVisualUpgrade : MonoBehaviour
{
    [SerializeField] private int[] levelToUnlock;
    [SerializeField] private GameObject[] modelToUnlock;
    [SerializeField] private GameObject[] modelToHide;
    private Player player;
    private int playerLevel;
    void Start()
    {
        player = GetComponent<Player>();
        playerLevel = player.GetPlayerLevel();
        UnlockModell();
    }

    void UnlockModell()
    {
        for (int i = 0; i < levelToUnlock.Length; i++)
        {
            if (levelToUnlock[i] <= playerLevel)
            {
                modelToUnlock[i].SetActive(true);

                if(modelToHide[i] != null)
                {
                    modelToHide[i].SetActive(false);
                }

            }
        }
    }

   
}
