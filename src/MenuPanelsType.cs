/*
 * Identifies eleven menu panels; values follow declaration order, so inserting a member renumbers
 * later ones.
 */
using UnityEngine;

public enum MenuPanelsType
{
    BOX,
    BOX_CAR_SELECTION,
    EXIT,
    LEVELS,
    LOADING,
    PROFILE,
    RUN,
    SHOP,
    SHOP_CASH,
    SHOP_COMBO,
    SHOP_GOLD
}
