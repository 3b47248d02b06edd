using UnityEngine;

/// <summary>
/// Numeric comparisons follow declared order, so BRONZE is 0 and PLATINUM is 3.
/// </summary>
public enum ProductQualityType
{
    BRONZE,
    SILVER,
    GOLD,
    PLATINUM
}
