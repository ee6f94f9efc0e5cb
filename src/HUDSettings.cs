/*
 * Stores HUD canvas and canvas scaler values. New assets start at an 800 by 600 reference
 * resolution with 100 pixels per unit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HUD Settings", menuName = "TaldeVan/Create Hud Settings", order = 4)]
public class HUDSettings : ScriptableObject
{
	[Header("Canvas Settings")]
	public bool PixelPerfect;
	public int SortOrder;

	[Header("Canvas Scaler Settings")]
	public Vector2 ReferenceResolution = new Vector2(800f, 600f);
	public int RefPixelsPerUnit = 100;
}
