using UnityEngine;

/// <summary>
/// The six product kinds are numbered 0 to 5, and GOMAS is the default value.
/// </summary>
public enum ProductType
{
    GOMAS,
    NAFTA,
    PASTILLAS,
    MOTOR,
    CAJA,
    PINTURA
}
