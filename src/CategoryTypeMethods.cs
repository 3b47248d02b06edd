/*
 * Extension method that maps a CategoryType to its display title. TC expands to a full name, the
 * others keep their abbreviation, and unmatched values give an empty string.
 */
using UnityEngine;

static class CategoryTypeMethods {

    public static string GetString(this CategoryType s1) {
        switch (s1) {
            case CategoryType.TC:
                return "TURISMO CARRETERA";

            case CategoryType.TC_PISTA:
                return "TC PISTA";

            case CategoryType.TC_MOURAS:
                return "TC MOURAS";

            case CategoryType.TC_PISTA_MOURAS:
                return "TC PISTA MOURAS";

            default:
                return string.Empty;
        }
    }
}
