/*
 * Lowers the car's maximum engine power by a random amount taken from slice i of PowerKwRange
 * split into twelve. With a range of 50 and i = 2, the cut lies between about 8.33 and 12.5 kW.
 */
using UnityEngine;

public class RandomEngine : MonoBehaviour {

	public float PowerKwRange = 50f;

	public void Aply(int i) {

		float power = PowerKwRange / 12f;

		RacingGameKit.RGKCar.RGKCar_Setup csetup = this.GetComponent<RacingGameKit.RGKCar.RGKCar_Setup>();

		csetup.EngineData.EngineMaxPowerKw -= Random.Range(power * i, power * i + power);
	}
}
