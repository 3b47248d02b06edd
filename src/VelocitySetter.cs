/*
 * Records on each waypoint the highest speed this car has reached there. Start zeroes the brake
 * speeds of every waypoint under "WayPoints". Each frame, the waypoint whose name matches the
 * register's closest point has its brake speeds raised to the current speed.
 */
using UnityEngine;
using RacingGameKit;

public class VelocitySetter : MonoBehaviour {

	Racer_Register register;
	RacingGameKit.RGKCar.RGKCar_Engine RGKEngine;
	WayPointItem[] lista;

	void Start () {
		RGKEngine = GetComponent<RacingGameKit.RGKCar.RGKCar_Engine>();
		register = GetComponent<Racer_Register>();
		lista =  GameObject.Find ("WayPoints").GetComponentsInChildren<WayPointItem>();
		foreach (WayPointItem item in lista) {
			// Zeroing the values here lets the first pass over any waypoint record the car's
			// speed.
			item.GetComponent<WayPointItem>().SoftBrakeSpeed = 0;
			item.GetComponent<WayPointItem>().HardBrakeSpeed = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
			foreach (WayPointItem item in lista) {
				// The speed is only ever raised, never lowered. For example, at 85 km/h a waypoint
				// holding 70 becomes soft 85 and hard 95.
				if (register.ClosestDP != null && item.name == register.ClosestDP.gameObject.name && RGKEngine.SpeedAsKM > item.GetComponent<WayPointItem>().SoftBrakeSpeed) {
					item.GetComponent<WayPointItem>().SoftBrakeSpeed = RGKEngine.SpeedAsKM;
					item.GetComponent<WayPointItem>().HardBrakeSpeed = RGKEngine.SpeedAsKM + 10f;
					item.GetComponent<WayPointItem>().SeperatedWiders = true;
				}
			}


	}

	void OnGUI(){
		GUI.Label (new Rect (0, 0, 100, 100), string.Empty);
	}
}
