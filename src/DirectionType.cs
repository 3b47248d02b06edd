/*
 * Two-value orientation enum: HORIZONTAL is 0 and VERTICAL is 1; the trailing comma is legal.
 */
using UnityEngine;

public enum DirectionType
{
  HORIZONTAL, VERTICAL,
}
