using UnityEngine;

/// <summary>
/// On the player: highlights the enabled Interactable straight ahead within reach, and uses it on
/// a click.
/// </summary>
public class InteractableManager : MonoBehaviour
{
	const float REACH = 2.5f;

	Interactable highlighted;

	static InteractableManager instance;

	public static bool IsInteractHighlighted()
	{
		return instance.highlighted != null;
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		highlighted = null;
		if (Player.IsPlayerControlled() && DialogManager.IsInactive() && !PauseScreen.IsActive())
		{
			RaycastHit hit;
			Transform eyes = PlayerEyes.cam.transform;
			if (Physics.Raycast(new Ray(eyes.position, eyes.forward), out hit, REACH))
			{
				Interactable interactable = hit.collider.GetComponent<Interactable>();
				if (interactable != null && interactable.enabled)
				{
					highlighted = interactable;
				}
			}
		}

		if (highlighted != null && Input.GetKeyDown(KeyCode.Mouse0))
		{
			highlighted.Interact();
		}
	}
}
