/*
 * Reads desktop input axes and buttons each frame and turns them into the throttle, brake,
 * steering and handbrake values that the base controller uses when base.Update runs at the end of
 * Update. What the player controls depends on race state. During the race the player drives with
 * automatic gearing. Before the start the car is either rolled forward or held on the grid, and
 * after finishing it is slowed and parked. An optional auto-brake scales throttle by a negative
 * factor near waypoints with a low soft brake speed, reading speed from the engine cached in
 * Start.
 */
using UnityEngine;

namespace RacingGameKit.RGKCar.CarControllers
{
	[AddComponentMenu("Racing Game Kit/Vehicle Controllers/RGKCar C2 - Human Desktop")]
	[RequireComponent(typeof(RGKCar_Engine))]

	public class RGKCar_C2_Human_Desktop : RGKCar_C2_Base
	{ 

		private RGKCar_Engine carEngine;

		private bool IsFirstGearShifted;

	////////////////////////////////////////////
	/////// BINDINGS ///////////////////////////
	////////////////////////////////////////////

		public string ControlsThrottleBinding = "Throttle";
		public string ControlsBrakeBinding = "Brake";
		public string ControlsSteeringBinding = "Horizontal";
		public string ControlsHandbrakeBinding = "Handbrake";
		public string ControlsShiftUpBinding = "ShiftUp";
		public string ControlsShiftDownBinding = "ShiftDown";
		public string ControlsHeadlightsBinding = "Lights";
		public string ControlsResetBinding = "ResetVehicle";

		/// <summary>
		/// Both factors are negative, so multiplying a positive throttle by them turns it into a
		/// braking value; the hard factor brakes ten times as strongly as the soft one.
		/// </summary>
		public float autoBrakeSoftFactor = -0.02f;
		public float autoBrakeHardFactor = -0.2f;

    
		// Use this for initialization
		public override void Start ()
		{
			carEngine = GetComponent(typeof(RGKCar_Engine)) as RGKCar_Engine;
	        if (carEngine == null){ Debug.Log ("Car Engine not found!"); }

		}

		// Update is called once per frame
		public override void Update () 
		{ 

        ThrottlePressed = Input.GetAxisRaw(ControlsThrottleBinding) > 0 ? true : false;
        BrakePressed = Input.GetAxisRaw(ControlsBrakeBinding) > 0 ? true : false;

        // In automatic mode with the current gear at 0, the pedals swap roles, so the brake
        // binding drives ThrottlePressed and the throttle binding drives BrakePressed.
        if (CarSetup.EngineData.Automatic && CarEngine.CurrentGear == 0)
        {
            ThrottlePressed = Input.GetAxisRaw(ControlsBrakeBinding) > 0 ? true : false;
            BrakePressed = Input.GetAxisRaw(ControlsThrottleBinding) > 0 ? true : false;
        }

        // This keeps the raw throttle axis even when the pressed flags were swapped above.
        throttleInput = Input.GetAxisRaw(ControlsThrottleBinding);

        steerInput = 0f;

        steerInput = Input.GetAxisRaw(ControlsSteeringBinding);

        if (RaceManager.IsRaceStarted && !RaceRegister.IsRacerFinished)
        {
            CarSetup.EngineData.Automatic = true;

            // The gear is forced to 2 only on the first race frame; the flag stops it from
            // overriding the player's later shifts.
            if (!IsFirstGearShifted)
            {
                CarEngine.CurrentGear = 2;
                IsFirstGearShifted = true;
            }
            if (Input.GetButtonDown(ControlsShiftUpBinding))
                CarEngine.ShiftUp();
            if (Input.GetButtonDown(ControlsShiftDownBinding))
                CarEngine.ShiftDown();
            if (Input.GetAxisRaw(ControlsHandbrakeBinding) > 0)
                {
                    handbrake = 1f;
                }
                else
                {
                    handbrake = 0f;
                }
           }
           // After Finish
           else
            {
                if (RaceRegister.IsRacerFinished)
                {
                    steerInput = 0f;
                    throttle = 0f;
                    handbrake = 0.5f;
                    CarSetup.EngineData.Automatic = true;
                    CarEngine.CurrentGear = 1;
                }
                else
                    // Movement
                {
                    // Before the start, a Movement start forces full throttle with manual gearing
                    // so the car rolls forward, while a grid start holds gear 1 with the handbrake
                    // fully on.
                    if (RaceManager.RaceStartType == RaceStartTypeEnum.Movement)
                    {
                        steerInput = 0f;
                        throttle = 1f;
                        CarSetup.EngineData.Automatic = false;
                        ThrottlePressed = true;
                        throttleInput = 1f;
                        handbrake = 0f;
                    }
                    else
                        // Grid
                    {
                        steerInput = 0f;
                        CarSetup.EngineData.Automatic = false;
                        CarEngine.CurrentGear = 1;
                        handbrake = 1f;
                    }
                }
            }

            // Automatic Brake
            if (GameManager.Configuration.AutoBrake)
            {
                WayPointItem wp = waypoints[RaceRegister.GetCurrentDistancePointIndex()].GetComponent<WayPointItem>();

                // This maps a soft brake speed of 200 or more to 0 and 50 or less to 1; for
                // example, 125 gives 0.5, and a result of 0 skips auto-braking for this waypoint.
                float tempLerp = Mathf.InverseLerp(200f, 50f, wp.SoftBrakeSpeed);

                if (tempLerp != 0f)
                {
                    // Speeds exactly equal to either threshold match neither branch and leave
                    // throttle unchanged.
                    if (carEngine.SpeedAsKM > wp.SoftBrakeSpeed && carEngine.SpeedAsKM < wp.HardBrakeSpeed)
                    {
                        // With throttle 1, soft factor -0.02 and a lerp of 0.5, throttle becomes
                        // -0.01.
                        throttle *= autoBrakeSoftFactor * tempLerp;
                    }
                    else if (carEngine.SpeedAsKM > wp.HardBrakeSpeed)
                    {
                        throttle *= autoBrakeHardFactor * tempLerp;
                    }
                }

            }


            // Lights
            if (Input.GetButtonDown(ControlsHeadlightsBinding))
            {
                if (isHeadlightsOn == true)
                {
                    isHeadlightsOn = false;
                }
                else
                {
                    isHeadlightsOn = true;
                }
            }

            // This runs after all inputs and overrides are set, so the base controller sees this
            // frame's final values.
            base.Update ();

          
		     if (Input.GetButtonDown(ControlsResetBinding))
		        {
		         CheckIsCarStuck();
		        }

     
		}

		protected void CheckIsCarStuck()
		{ 
		   // A reset press is acted on only while the racer has started, has not finished and is
		   // not destroyed; otherwise it is ignored.
		   if (RaceRegister.IsRacerStarted && !RaceRegister.IsRacerFinished && !RaceRegister.IsRacerDestroyed) 
			   {
			   RecoverCar();
	           Debug.Log ("Resetting Player Car");   
			   }
		}

	}
}
