using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class InteractEvent : UnityEvent<Interactable>
{
}

/// <summary>
/// Something the player can use. InteractableManager offers only enabled ones.
/// </summary>
public class Interactable : MonoBehaviour
{
	public InteractEvent onInteract;

	public void Enable()
	{
		enabled = true;
	}
	public void Disable()
	{
		enabled = false;
	}
	public void Interact()
	{
		onInteract.Invoke(this);
	}

	/// <summary>
	/// Enables every Interactable on the object and its children, e.g. a book put down again.
	/// </summary>
	public static void EnableInteractables(GameObject obj)
	{
		foreach(Interactable interactable in obj.GetComponentsInChildren<Interactable>()){
			interactable.Enable();
		}
	}
}
