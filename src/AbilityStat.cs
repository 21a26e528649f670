/*
 * Empty asset type creatable from the editor menu; holds no data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/Stats/AbilityStat")]
public class AbilityStat : ScriptableObject
{

}
