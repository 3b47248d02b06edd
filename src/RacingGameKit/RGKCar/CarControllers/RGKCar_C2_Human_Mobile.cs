/*
 * Turns mobile touch, tilt and button input into throttle, brake and steering values, then hands
 * off to the base controller's Update. Start finds the race manager and engine. Each frame Update
 * sets gear state from race progress, maps the throttle and brake buttons by gear and the
 * auto-throttle option, and derives steerInput from a wheel, the accelerometer or buttons. It then
 * optionally scales throttle near waypoints and calls base.Update.
 */
using UnityEngine;
using System;

namespace RacingGameKit.RGKCar.CarControllers
{
	/// <summary>
	/// RGK car human C2 mobile.
	/// 
	/// Drives the car using accelerometer and taps.
	/// </summary>
  [AddComponentMenu("Racing Game Kit/Vehicle Controllers/RGKCar C2 - Human Mobile")]
  [RequireComponent(typeof(RGKCar_Engine))]
  public class RGKCar_C2_Human_Mobile : RGKCar_C2_Base
  {
    public bool SmoothSteering;
    public bool UseCurve;
    public AnimationCurve SteeringCurve;
	    
    public bool SmoothThrottle = true;
    private bool AutoGear = true;

		/// <summary>
		/// Negative multipliers for throttle in the auto-brake step; multiplying a nonzero throttle
		/// by either one flips its sign, and the hard one is ten times the soft one.
		/// </summary>
		public float autoBrakeSoftFactor = -0.02f;
		public float autoBrakeHardFactor = -0.2f;

		private bool IsFirstGearShifted;
	private RGKCar_Engine carEngine;
   
	public override void Start()
    {
			GameObject raceManager = GameObject.Find("_RaceManager");
			if (raceManager != null) RaceManager = (Race_Manager)raceManager.GetComponent(typeof( Race_Manager));
			
			// The racer register lookup and base.Start run only when a race manager exists;
			// without one, Update also returns at once, so the car takes no input.
			if (RaceManager != null)
			{
				RaceRegister = (Racer_Register)transform.GetComponent( typeof( Racer_Register ));
				
				base.Start();
			}

		carEngine = GetComponent( typeof( RGKCar_Engine )) as RGKCar_Engine;
		
		if (carEngine == null)
		{
			Debug.Log("Car Engine not found!");
		}

      Input.multiTouchEnabled = true;
    }

	public override void Update()
    {
      if (RaceManager == null)
        return;

      if (!RaceManager.IsRaceStarted)
        return;

      smoothThrottle = SmoothThrottle;
      
      smoothSteering = SmoothSteering;
		
		if (RaceManager.IsRaceStarted && !RaceRegister.IsRacerFinished )
		{
			// AutoGear is private, starts true and is never changed here, so while racing the
			// automatic setting is set to true every frame.
			CarSetup.EngineData.Automatic = AutoGear;
		
			if (!IsFirstGearShifted)
			{
				handbrake = 0;
				CarEngine.CurrentGear = 2;
				IsFirstGearShifted = true;
			}
		}
		else if (RaceRegister.IsRacerFinished)
		{
			steer = 0;
			throttle = 0;
			// After finishing, steering and throttle are zeroed, half handbrake is held and gear 1
			// is set.
			handbrake = 0.5f;
			CarSetup.EngineData.Automatic = AutoGear;
			CarEngine.CurrentGear = 1;
		}
		else
		{
			steer = 0;
			CarSetup.EngineData.Automatic = false;
			CarEngine.CurrentGear = 1;
			handbrake = 1;
		}

      // With manual throttle, in gears above 0 the buttons act as named, and a held brake wins
      // because it is checked second; in gear 0 their roles swap.
      if (!InputManager.Configuration.AutoThrootle)
      {
        if (CarEngine.CurrentGear > 0)
        {
          if (InputManager.Input.Throotle)
          {
            ThrottlePressed = true;
            BrakePressed = false;
          }
          else
          {
            ThrottlePressed = false;
          }

          if (InputManager.Input.Brake)
          {
            BrakePressed = true;
            ThrottlePressed = false;
          }
          else
          {
            BrakePressed = false;
          }
        }
        else if (CarEngine.CurrentGear == 0)
        {
          if (InputManager.Input.Throotle)
          {
            BrakePressed = true;
            ThrottlePressed = false;
          }
          else
          {
            BrakePressed = false;
          }

          if (InputManager.Input.Brake)
          {
            ThrottlePressed = true;
            BrakePressed = false;
          }
          else
          {
            ThrottlePressed = false;
          }
        }
      }

      else if (CarEngine.CurrentGear > 0)
      {
        if (!InputManager.Input.Brake)
        {
          ThrottlePressed = true;
          BrakePressed = false;
        }

        else
        {
          ThrottlePressed = false;
          BrakePressed = true;
        }
      }
      
      else
      {
        if (!InputManager.Input.Brake)
        {
          ThrottlePressed = false;
          BrakePressed = true;
        }

        else
        {
          ThrottlePressed = true;
          BrakePressed = false;
        }
      }


      if (InputManager.Configuration.SteerInputControl == SteerInputType.WHEEL)
      {
        steerInput = InputManager.Input.Wheel;
      }

      else if (InputManager.Configuration.SteerInputControl == SteerInputType.ACC)
      {
        if (!UseCurve)
        {
          if (InputManager.Configuration.UseXAxis)
          {
            if (!InputManager.Configuration.InvertAxis)
            {
              // Tilt is scaled by half the sensitivity and clamped; for example, tilt 0.3 with
              // sensitivity 4 gives 0.6, while sensitivity 10 gives 1.5, clamped to 1.
              steerInput = Mathf.Clamp(Input.acceleration.x * InputManager.Configuration.SteeringSensitivity / 2, -1f, 1f);
            }

            else
            {
              steerInput = Mathf.Clamp((-Input.acceleration.x) * InputManager.Configuration.SteeringSensitivity / 2, -1f, 1f);
            }
          }

          else
          {
            if (!InputManager.Configuration.InvertAxis)
            {
              steerInput = Mathf.Clamp(Input.acceleration.y * InputManager.Configuration.SteeringSensitivity / 2, -1f, 1f);
            }

            else
            {
              steerInput = Mathf.Clamp((-Input.acceleration.y) * InputManager.Configuration.SteeringSensitivity / 2, -1f, 1f);
            }
          }
        }

        else
        {
          if (InputManager.Configuration.UseXAxis)
          {
            if (!InputManager.Configuration.InvertAxis)
            {
              // The curve is read at the tilt's absolute value and the sign is put back, so both
              // directions share one curve half; the other curve cases pass the signed tilt in
              // directly.
              if (Input.acceleration.x < 0)
              {
                steerInput = -Mathf.Clamp(SteeringCurve.Evaluate(Math.Abs(Input.acceleration.x)), -1f, 1f);
              }

              else
              {
                steerInput = Mathf.Clamp(SteeringCurve.Evaluate(Math.Abs(Input.acceleration.x)), -1f, 1f);
              }
            }

            else
            {
              steerInput = Mathf.Clamp(-SteeringCurve.Evaluate(Input.acceleration.x), -1f, 1f);
            }
          }

          else
          {
            if (!InputManager.Configuration.InvertAxis)
            {
              steerInput = Mathf.Clamp(SteeringCurve.Evaluate(Input.acceleration.y), -1f, 1f);
            }

            else
            {
              steerInput = Mathf.Clamp(-SteeringCurve.Evaluate(Input.acceleration.y), -1f, 1f);
            }
          }
        }
      }

      else
      {
        if (InputManager.Input.SteerLeft)
        {
          steerInput = -1f;
        }

        else if (InputManager.Input.SteerRight)
        {
          steerInput = 1f;
        }

        else
        {
          steerInput = 0f;
        }
      }

			if (GameManager.Configuration.AutoBrake)
			{
				Component thisWaypoint = waypoints[ RaceRegister.GetCurrentDistancePointIndex() ];
				WayPointItem currentPoint = thisWaypoint.GetComponent<WayPointItem>();
				// amount is 0 when SoftBrakeSpeed is 200 or more and 1 when it is 50 or less; for
				// example, SoftBrakeSpeed 125 gives 0.5, which makes the soft multiplier -0.01.
				float amount = Mathf.InverseLerp(200f, 50f, currentPoint.SoftBrakeSpeed);
				if (amount != 0f)
				{
					// The soft factor applies between the soft and hard speeds and the hard factor
					// above the hard speed; a speed exactly equal to either bound leaves throttle
					// unchanged.
					if (carEngine.SpeedAsKM > currentPoint.SoftBrakeSpeed && carEngine.SpeedAsKM < currentPoint.HardBrakeSpeed)
					{
						throttle *= autoBrakeSoftFactor * amount;
					}
					else if (carEngine.SpeedAsKM > currentPoint.HardBrakeSpeed)
					{
						throttle *= autoBrakeHardFactor * amount;
					}
				}
			}
			
			// base.Update runs last, after the throttle, brake and steering values above are set.
			base.Update();
    }
  }
}
