/*
 * Holds designer-tuned values for the castle's treadmill, power generator, cannon, block switch,
 * teleporter and health as one asset made from the TaldeVan menu. Fields that differ by team size
 * use FloatByPlayers, with one value in each of Players1 to Players4.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Castle Settings", menuName = "TaldeVan/Create Castle Settings", order = 1)]
public class CastleSettings : ScriptableObject
{
	[Header("Treadmill settings")]
	[Header("Default treadmill item speed = 40")]
	public float TreadmillItemSpeed;
	[Header("Default treadmill item speed = 2")]
	public float TreadmillPlayerSpeed;
	[Header("Treadmill button active time")]
	public FloatByPlayers TreadmillButton;

	[Header("Power generator settings")]
	public FloatByPlayers PowerGenerator;

	[Header("Cannon settings")]
	public float CannonTransitionDuration;
	public FloatByPlayers CannonCleanTime;

	[Header("Block switch settings")]
	public float BlockSwitchChangeDuration;

	[Header("Teleporter settings")]
	public float TeleporterRechargeTime;
	public float TeleporterTeleportTime;

	[Header("Castle Health")]
	public FloatByPlayers CastleHealth;
}
