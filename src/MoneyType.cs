using UnityEngine;

/// <summary>
/// GOLD is 0 here but 2 in ProductQualityType, so a cast between them goes by number.
/// </summary>
public enum MoneyType
{
    GOLD,
    CASH
}
