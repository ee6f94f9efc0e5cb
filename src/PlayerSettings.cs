/*
 * Holds the player's tuning values for running, climbing stairs, jumping and throwing, as an asset
 * made from the TaldeVan menu. Headers and tooltips label each value in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Player Settings", menuName = "TaldeVan/Create Player Settings", order = 0)]
public class PlayerSettings : ScriptableObject
{
	[Header("Used for running")]
	[Tooltip("How fast the player runs horizontally")]
	public float MoveSpeed;
	[Header("Used for climbing stairs")]
	[Tooltip("How fast the player will climb the stairs")]
	public float ClimbSpeed;
	[Header("Used for jumping")]
	[Tooltip("Increases/Decreases the impulse used when the player jumps")]
	public float JumpHeight;
	[Header("Used for throwing items")]
	[Tooltip("Determines how far the player will throw the items")]
	public float ThrowForce;
}
