/*
 * Three steering input modes: ACC is 0, BUTTON 1 and WHEEL 2, by declaration order.
 */
using UnityEngine;

public enum SteerInputType
{
    ACC,
    BUTTON,
    WHEEL
}
