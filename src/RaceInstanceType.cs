/*
 * Five race instance kinds, numbered implicitly from CLASIFICACION at 0 to EVENT at 4.
 */
using UnityEngine;

public enum RaceInstanceType
{
  CLASIFICACION, SERIE, FINAL, CHALLENGE, EVENT
}
