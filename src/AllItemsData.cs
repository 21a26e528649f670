/*
 * Exposes one AllItems asset through a static instance set in Awake.
 */
using UnityEngine;

public class AllItemsData : MonoBehaviour
{
    public static AllItemsData instance;
    public AllItems allItems;
    // Use this for initialization
    private void Awake()
    {
        instance = this;
    }
}
