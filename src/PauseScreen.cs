using UnityEngine;

/// <summary>
/// Escape opens the menu while the player walks and no dialog shows, and shuts it again. The
/// cursor is free while it is open.
/// </summary>
public class PauseScreen : MonoBehaviour
{
	public GameObject menu;

	static PauseScreen instance;

	public static bool IsActive()
	{
		return instance.menu.activeSelf;
	}

	void Awake()
	{
		instance = this;
		menu.SetActive(false);
	}

	void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		if (menu.activeSelf)
		{
			menu.SetActive(false);
			Cursor.lockState = CursorLockMode.Locked;
		}
		else if (Player.IsPlayerControlled() && DialogManager.IsInactive())
		{
			menu.SetActive(true);
			Cursor.lockState = CursorLockMode.None;
		}
	}
}
