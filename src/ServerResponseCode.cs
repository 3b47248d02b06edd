/*
 * Eight result codes with OK as 0, so an unassigned field of this type reads as OK.
 */
using UnityEngine;

public enum ServerResponseCode
{
    OK,
    FIND_PILOT_ERROR,
    DATABASE_CONNECTION_ERROR,
    COUPON_USED,
    COUPON_NOT_FOUND,
    COUPON_NOT_ENABLE,
    COUPON_NOT_AVAILABLE,
    GENERIC_ERROR
}
