/*
 * Extension method that gives the upper-case display name of each CarType handled below; any other
 * value returns an empty string.
 */
using UnityEngine;

static class CarTypeMethods {

    public static string GetString(this CarType s1) {
        switch (s1) {
            case CarType.CHEVROLET:
                return "CHEVROLET";

            case CarType.DODGE:
                return "DODGE";

            case CarType.FORD:
                return "FORD";

            case CarType.TORINO:
                return "TORINO";

            default:
                return string.Empty;
        }
    }
}
