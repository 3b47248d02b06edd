using UnityEngine;

/// <summary>
/// The twenty venues are numbered 0 to 19, and each name prefixes its CircuitType members.
/// </summary>
public enum StageType
{
  NUEVE_DE_JULIO, BALCARCE, BUENOS_AIRES, COMODORO, JUNIN, LA_PAMPA, LA_PLATA, MAR_DE_AJO, NEUQUEN, OLAVARRIA, PARANA, POSADAS, RAFAELA, RIO_CUARTO, RIO_GALLEGOS, SALTA, SAN_LUIS, SAN_MARTIN, SANTIAGO, TRELEW
}
