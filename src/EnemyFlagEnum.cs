/*
 * Each enemy kind gets its own bit, so several kinds can combine into one mask; EnumFlagAttribute
 * is an empty marker attribute.
 */
using System;
using UnityEngine;

[Flags]
public enum EnemyFlagEnum
{
  BasicMelee = 1 << 0,
  BasicRanged = 1 << 1,
  AdvancedMelee = 1 << 2,
  AdvancedRanged = 1 << 3,
  SpecialistTransmuter = 1 << 4,
  SpecialistDisable = 1 << 5,
  SpecialistBuffer = 1 << 6
}

public class EnumFlagAttribute : PropertyAttribute
{
}
