/*
 * Enumerates four car kinds, with implicit values 0 to 3 in declared order.
 */
using UnityEngine;

public enum CarType
{
    CHEVROLET,
    DODGE,
    FORD,
    TORINO
}
