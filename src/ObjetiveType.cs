using UnityEngine;

/// <summary>
/// The seven objectives are numbered 0 to 6, and ENTRAR_AL_PODIO is the default value.
/// </summary>
public enum ObjetiveType
{
    ENTRAR_AL_PODIO,
    NO_TERMINAR_ULTIMO_EN_FINAL,
    TERMINAR_PRIMERO,
    CUARTO_EN_LA_FINAL,
    ENCERRAR_TIEMPOS_EN_1_SEGUNDO,
    GANAR_SERIE_Y_FINAL,
    GANAR_CLASIFICACION_SERIE_Y_FINAL
}
