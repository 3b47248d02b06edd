/*
 * In Awake, sets the car's maximum engine power to a random value from 60 kW below to 10 kW above
 * its configured value.
 */
using RacingGameKit.RGKCar;
using UnityEngine;
using RacingGameKit;

public class TemporalPowerEngineAI : MonoBehaviour 
{
	void Awake () 
    {
        GetComponent<RGKCar_Setup>().EngineData.EngineMaxPowerKw = Random.Range(GetComponent<RGKCar_Setup>().EngineData.EngineMaxPowerKw - 60f, GetComponent<RGKCar_Setup>().EngineData.EngineMaxPowerKw + 10f);
	}
}
