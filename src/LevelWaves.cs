/*
 * Asset holding a level's ordered list of waves, created from the editor's asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "New Enemy Wave File", menuName = "TaldeVan/Waves/Create Wave File", order = 0)]
public class LevelWaves : ScriptableObject
{
  [SerializeField]
  public List<Wave> Waves;
}
