using UnityEngine;

/// <summary>
/// The player's tuning. These initial values stand for its asset.
/// </summary>
public class PlayerInfo : ScriptableObject
{
	[Header("Looking")]
	public float horizontalSensitivity = 2;
	public float verticalSensitivity = 2;
	public bool inverted = false;
	public float maxLookSpeed = 300;
	public float minPitch = -80;
	public float maxPitch = 80;

	[Header("Moving")]
	public float movementSpeed = 2;
	public float maxSpeedChange = 0.2f;
	public float footRaycastDist = 0.5f;
	public float gravity = 9.81f;
	public float groundSnappiness = 10;
}
