/*
 * Sets this Image to flashColour in any frame after a Player-tagged CharacterStats reports damage,
 * then fades it toward clear. It subscribes to OnDamaged only on players present when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageImage : MonoBehaviour
{
    bool damaged;

	Image damageImage;

	[SerializeField] private float flashSpeed = 5f;
	[SerializeField] private Color flashColour = new Color(1f, 0f, 0f, 0.1f);

    // Start is called before the first frame update
    void Start()
    {
		damageImage = GetComponent<Image>();

		GameObject[] gameObject = GameObject.FindGameObjectsWithTag("Player");
		CharacterStats[] characterStats =new CharacterStats[gameObject.Length];

		for (int i = 0; i < gameObject.Length; i++)
        {
			characterStats[i] = gameObject[i].GetComponent<CharacterStats>();
            characterStats[i].OnDamaged += OnDamaged;
		}
	}

	void OnDamaged()
	{
		damaged = true;
	}

    // Update is called once per frame
    void Update()
    {
        if (damaged)
        {
			if(damageImage != null)
            {
				damageImage.color = flashColour;
			}
        }
        else
        {
			if(damageImage != null)
            {
				// Lerp with factor flashSpeed*deltaTime closes a fixed share of the remaining gap
				// each frame: at 5 and 0.02 s, that is 10% toward clear.
				damageImage.color = Color.Lerp(damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
			}
		}
        // Cleared every frame, so one damage event holds the flash colour for a single Update.
        damaged = false;
    }
}
