/*
 * Asset holding a build version string, which starts as "0.0.0" in new assets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Game Settings", menuName = "TaldeVan/Create Game Settings",  order = 2)]
public class GameSettings : ScriptableObject
{
    public string BuildVersion = "0.0.0";
}
