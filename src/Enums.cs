/// <summary>
/// Defines the fixed sets of circuits, stages, objectives, products, product qualities and
/// currencies used across the game. Each enum comes with an extension GetString that maps a member
/// to the upper-case label shown for it. Each mapping is a hand-written switch, so a new enum
/// member also needs a case in its GetString, or it falls to the default and shows as an empty
/// string. Members take integer values from their declaration order, starting at 0, so inserting a
/// member changes the value of every member after it.
/// </summary>
public enum CircuitType {
    NUEVE_DE_JULIO__CON_CHICANA,
    NUEVE_DE_JULIO__SIN_CHICANA,
    BALCARCE__CON_CHICANA,
    BALCARCE__SIN_CHICANA,
    BUENOS_AIRES__7,
    BUENOS_AIRES__8,
    BUENOS_AIRES__9,
    BUENOS_AIRES__12_SIN_CHICANA,
    COMODORO__1,
    JUNIN__1,
    LA_PAMPA__CORTO,
    LA_PAMPA__TC,
    LA_PLATA__CON_CHICANA,
    LA_PLATA__SIN_CHICANA,
    MAR_DE_AJO__CORTO,
    MAR_DE_AJO__LARGO,
    NEUQUEN__1,
    OLAVARRIA__CORTO,
    OLAVARRIA__LARGO,
    OLAVARRIA__TC,
    PARANA__CORTO,
    PARANA__LARGO,
    POSADAS__1,
    RAFAELA__CON_4_CHICANAS,
    RAFAELA__CORTO,
    RAFAELA__OVALO,
    RAFAELA__TC,
    RIO_CUARTO__LARGO,
    RIO_CUARTO__TN,
    RIO_GALLEGOS__CORTO,
    RIO_GALLEGOS__LARGO,
    RIO_GALLEGOS__TC,
    SALTA__CORTO,
    SALTA__LARGO,
    SAN_LUIS__CORTO,
    SAN_LUIS__LARGO,
    SAN_LUIS__TC,
    SAN_MARTIN__1,
    SANTIAGO__1,
    SANTIAGO__2,
    TRELEW__1
}

/// <summary>
/// GetString builds a circuit's label by writing the member name with every single or double
/// underscore replaced by one space, so BUENOS_AIRES__12_SIN_CHICANA becomes "BUENOS AIRES 12 SIN
/// CHICANA". The words before the double underscore repeat a StageType name, and the words after it
/// tell apart circuits of the same stage.
/// </summary>
internal static class CircuitTypeMethods {
    public static string GetString(this CircuitType s1) {
        switch (s1) {
            case CircuitType.NUEVE_DE_JULIO__CON_CHICANA: return "NUEVE DE JULIO CON CHICANA";
            case CircuitType.NUEVE_DE_JULIO__SIN_CHICANA: return "NUEVE DE JULIO SIN CHICANA";
            case CircuitType.BALCARCE__CON_CHICANA: return "BALCARCE CON CHICANA";
            case CircuitType.BALCARCE__SIN_CHICANA: return "BALCARCE SIN CHICANA";
            case CircuitType.BUENOS_AIRES__7: return "BUENOS AIRES 7";
            case CircuitType.BUENOS_AIRES__8: return "BUENOS AIRES 8";
            case CircuitType.BUENOS_AIRES__9: return "BUENOS AIRES 9";
            case CircuitType.BUENOS_AIRES__12_SIN_CHICANA: return "BUENOS AIRES 12 SIN CHICANA";
            case CircuitType.COMODORO__1: return "COMODORO 1";
            case CircuitType.JUNIN__1: return "JUNIN 1";
            case CircuitType.LA_PAMPA__CORTO: return "LA PAMPA CORTO";
            case CircuitType.LA_PAMPA__TC: return "LA PAMPA TC";
            case CircuitType.LA_PLATA__CON_CHICANA: return "LA PLATA CON CHICANA";
            case CircuitType.LA_PLATA__SIN_CHICANA: return "LA PLATA SIN CHICANA";
            case CircuitType.MAR_DE_AJO__CORTO: return "MAR DE AJO CORTO";
            case CircuitType.MAR_DE_AJO__LARGO: return "MAR DE AJO LARGO";
            case CircuitType.NEUQUEN__1: return "NEUQUEN 1";
            case CircuitType.OLAVARRIA__CORTO: return "OLAVARRIA CORTO";
            case CircuitType.OLAVARRIA__LARGO: return "OLAVARRIA LARGO";
            case CircuitType.OLAVARRIA__TC: return "OLAVARRIA TC";
            case CircuitType.PARANA__CORTO: return "PARANA CORTO";
            case CircuitType.PARANA__LARGO: return "PARANA LARGO";
            case CircuitType.POSADAS__1: return "POSADAS 1";
            case CircuitType.RAFAELA__CON_4_CHICANAS: return "RAFAELA CON 4 CHICANAS";
            case CircuitType.RAFAELA__CORTO: return "RAFAELA CORTO";
            case CircuitType.RAFAELA__OVALO: return "RAFAELA OVALO";
            case CircuitType.RAFAELA__TC: return "RAFAELA TC";
            case CircuitType.RIO_CUARTO__LARGO: return "RIO CUARTO LARGO";
            case CircuitType.RIO_CUARTO__TN: return "RIO CUARTO TN";
            case CircuitType.RIO_GALLEGOS__CORTO: return "RIO GALLEGOS CORTO";
            case CircuitType.RIO_GALLEGOS__LARGO: return "RIO GALLEGOS LARGO";
            case CircuitType.RIO_GALLEGOS__TC: return "RIO GALLEGOS TC";
            case CircuitType.SALTA__CORTO: return "SALTA CORTO";
            case CircuitType.SALTA__LARGO: return "SALTA LARGO";
            case CircuitType.SAN_LUIS__CORTO: return "SAN LUIS CORTO";
            case CircuitType.SAN_LUIS__LARGO: return "SAN LUIS LARGO";
            case CircuitType.SAN_LUIS__TC: return "SAN LUIS TC";
            case CircuitType.SAN_MARTIN__1: return "SAN MARTIN 1";
            case CircuitType.SANTIAGO__1: return "SANTIAGO 1";
            case CircuitType.SANTIAGO__2: return "SANTIAGO 2";
            case CircuitType.TRELEW__1: return "TRELEW 1";
            // Reached only by a value outside the declared members, such as an integer cast to
            // CircuitType, so callers get an empty label instead of an exception.
            default:return string.Empty;
        }
    }
}

/// <summary>
/// Product serializes this field as its integer value, so GOLD is 0 and CASH is 1, and inserting a
/// member before an existing one changes what stored data means.
/// </summary>
public enum MoneyType {
    GOLD,
    CASH
}

internal static class MoneyTypeMethods {
    /// <summary>
    /// Unlike CircuitType, the labels here are Spanish words rather than the member names, so GOLD
    /// shows as "ORO", the same label that ProductQualityType.GOLD produces.
    /// </summary>
    public static string GetString(this MoneyType s1) {
        switch (s1) {
            case MoneyType.GOLD: return "ORO";
            case MoneyType.CASH: return "PESOS";
            default: return string.Empty;
        }
    }
}

/// <summary>
/// Level stores one of these in its objetive field, and GetString below gives the text shown for
/// it.
/// </summary>
public enum ObjetiveType {
    ENTRAR_AL_PODIO,
    NO_TERMINAR_ULTIMO_EN_FINAL,
    TERMINAR_PRIMERO,
    CUARTO_EN_LA_FINAL,
    ENCERRAR_TIEMPOS_EN_1_SEGUNDO,
    GANAR_SERIE_Y_FINAL,
    GANAR_CLASIFICACION_SERIE_Y_FINAL
}

internal static class ObjetiveTypeMethods {
    /// <summary>
    /// The labels are reworded rather than derived from the member names, for example
    /// TERMINAR_PRIMERO shows as "GANAR LA FINAL", so a label can only be found by reading its
    /// case.
    /// </summary>
    public static string GetString(this ObjetiveType s1) {
        switch (s1) {
            case ObjetiveType.ENTRAR_AL_PODIO: return "HACER PODIO EN LA FINAL";
            case ObjetiveType.NO_TERMINAR_ULTIMO_EN_FINAL: return "NO SALIR ULTIMO";
            case ObjetiveType.TERMINAR_PRIMERO: return "GANAR LA FINAL";
            case ObjetiveType.CUARTO_EN_LA_FINAL: return "SALIR CUARTO EN LA FINAL";
            case ObjetiveType.ENCERRAR_TIEMPOS_EN_1_SEGUNDO: return "ENCERRAR TODOS LOS TIEMPOS EN 1 SEGUNDO";
            case ObjetiveType.GANAR_SERIE_Y_FINAL: return "GANAR SERIE Y FINAL";
            case ObjetiveType.GANAR_CLASIFICACION_SERIE_Y_FINAL: return "GANAR CLASIFICACION, SERIE Y FINAL";
            default: return string.Empty;
        }
    }
}

/// <summary>
/// Declared from lowest to highest, giving BRONZE 0 through PLATINUM 3; Product.FindProduct matches
/// on this value together with ProductType.
/// </summary>
public enum ProductQualityType {
    BRONZE,
    SILVER,
    GOLD,
    PLATINUM
}

internal static class ProductQualityTypeMethods {
    /// <summary>
    /// Labels are Spanish words, so BRONZE becomes "BRONCE" and PLATINUM becomes "PLATINO".
    /// </summary>
    public static string GetString(this ProductQualityType s1) {
        switch (s1) {
            case ProductQualityType.BRONZE: return "BRONCE";
            case ProductQualityType.SILVER: return "PLATA";
            case ProductQualityType.GOLD: return "ORO";
            case ProductQualityType.PLATINUM: return "PLATINO";
            default: return string.Empty;
        }
    }
}

public enum ProductType {
    GOMAS,
    NAFTA,
    PASTILLAS,
    MOTOR,
    CAJA,
    PINTURA
}

internal static class ProductTypeMethods {
    /// <summary>
    /// Each label is the member name itself, so GOMAS returns "GOMAS", yet every member still needs
    /// its own case, because a member without one returns an empty string.
    /// </summary>
    public static string GetString(this ProductType s1) {
        switch (s1) {
            case ProductType.GOMAS: return "GOMAS";
            case ProductType.NAFTA: return "NAFTA";
            case ProductType.PASTILLAS: return "PASTILLAS";
            case ProductType.MOTOR: return "MOTOR";
            case ProductType.CAJA: return "CAJA";
            case ProductType.PINTURA: return "PINTURA";
            default: return string.Empty;
        }
    }
}

/// <summary>
/// Lists the same place names that prefix the CircuitType members, in the same order, but the two
/// enums have different member counts, so their integer values do not line up.
/// </summary>
public enum StageType {
    NUEVE_DE_JULIO,
    BALCARCE,
    BUENOS_AIRES,
    COMODORO,
    JUNIN,
    LA_PAMPA,
    LA_PLATA,
    MAR_DE_AJO,
    NEUQUEN,
    OLAVARRIA,
    PARANA,
    POSADAS,
    RAFAELA,
    RIO_CUARTO,
    RIO_GALLEGOS,
    SALTA,
    SAN_LUIS,
    SAN_MARTIN,
    SANTIAGO,
    TRELEW
}

internal static class StageTypeMethods {
    /// <summary>
    /// Labels are the member names with underscores replaced by spaces, so RIO_GALLEGOS becomes
    /// "RIO GALLEGOS".
    /// </summary>
    public static string GetString(this StageType s1) {
        switch (s1) {
            case StageType.NUEVE_DE_JULIO: return "NUEVE DE JULIO";
            case StageType.BALCARCE: return "BALCARCE";
            case StageType.BUENOS_AIRES: return "BUENOS AIRES";
            case StageType.COMODORO: return "COMODORO";
            case StageType.JUNIN: return "JUNIN";
            case StageType.LA_PAMPA: return "LA PAMPA";
            case StageType.LA_PLATA: return "LA PLATA";
            case StageType.MAR_DE_AJO: return "MAR DE AJO";
            case StageType.NEUQUEN: return "NEUQUEN";
            case StageType.OLAVARRIA: return "OLAVARRIA";
            case StageType.PARANA: return "PARANA";
            case StageType.POSADAS: return "POSADAS";
            case StageType.RAFAELA: return "RAFAELA";
            case StageType.RIO_CUARTO: return "RIO CUARTO";
            case StageType.RIO_GALLEGOS: return "RIO GALLEGOS";
            case StageType.SALTA: return "SALTA";
            case StageType.SAN_LUIS: return "SAN LUIS";
            case StageType.SAN_MARTIN: return "SAN MARTIN";
            case StageType.SANTIAGO: return "SANTIAGO";
            case StageType.TRELEW: return "TRELEW";
            default: return string.Empty;
        }
    }
}
