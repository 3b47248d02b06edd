using RacingGameKit.RGKCar;
using UnityEngine;

public class Servo : MonoBehaviour 
{
    public RGKCar_Wheel wheel1;
    public RGKCar_Wheel wheel2;

    //Also accepting back wheels is fine! They will be influenced by servo too.
    private RGKCar_Setup setup;

    //Servo parameters
    private float _min = 2f;
    private float _max = 10f;

	// Use this for initialization
	void Start () 
    {
        setup = GetComponent<RGKCar_Setup>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // m/s to km/h.
        float speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        // 10° up to 50 km/h, falling to 2° from 260 km/h; 155 km/h gives 6°.
        float p = Mathf.InverseLerp(50f, 260f, speed);
        setup.WheelData.MaxSteeringAngle = Mathf.Lerp(_max, _min, p);
        wheel1.maxSteeringAngle = setup.WheelData.MaxSteeringAngle;
        wheel2.maxSteeringAngle = setup.WheelData.MaxSteeringAngle;
	}
}
