/*
 * Drives the in-race HUD for the player's car. Each frame it shows lap, standing, race time, best
 * lap, the wrong-way and invalid-lap flags, an RPM needle and a gear letter. Setting the static
 * Active flag requests a reset, and the next Update runs StartHud once. StartHud hides the canvas,
 * turns the three start lights off, restarts the parent Animator and caches the player car's
 * Racer_Register and RGKCar_Engine in static fields. Per-frame drawing waits until both cached
 * components exist, and UpdateSemaphore then plays the start-light sequence from the race
 * manager's countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using RacingGameKit;
using RacingGameKit.RGKCar;

public class HudManager : MonoBehaviour 
{
	public Race_Manager     raceManager;

	public Text             textTime;
	public Text             textBestTime;
	public Text             textPosition;
	public Text             textLap;
	public Image            imageWrongWay;
	public GameObject		invalidLap;

	public Image            imageSemaphore1;
	public Image            imageSemaphore2;
	public Image            imageSemaphore3;

	public Image            imageNeedle;
	public Text             textGear;

	public Sprite           spriteSemaphoreOn;
	public Sprite           spriteSemaphoreOff;

	/// <summary>
	/// One-shot reset request: Update calls StartHud while this is true and then clears it, so it
	/// must be set again for every new race.
	/// </summary>
	public static bool Active = false;

    private Race_Camera			race_Camera;
    /// <summary>
    /// Static, so the cached components outlive this instance; if StartHud finds no player car they
    /// keep whatever the previous call stored.
    /// </summary>
    public static Racer_Register racer_Register;
    public static RGKCar_Engine car_Engine;

	
	/// <summary>
	/// Last countdown value seen. It starts at 0, so a first reading of 0 causes no change.
	/// </summary>
	private int internalCountdown;
	private Color colorAlpha0;
	private Color colorAlpha1;
	
	void Start()
	{
		// Transparent and opaque white, swapped onto images to hide or show them without toggling
		// their objects.
		colorAlpha0 = new Color(255,255,255,0);
		colorAlpha1 = new Color(255,255,255,255);
	}
	
	private void StartHud()
	{
		GetComponent<CanvasGroup>().alpha = 0;
		imageSemaphore1.sprite = spriteSemaphoreOff;
		imageSemaphore2.sprite = spriteSemaphoreOff;
		imageSemaphore3.sprite = spriteSemaphoreOff;
		// The parent Animator gets "restart" here; UpdateSemaphore resets that trigger at count 5
		// before firing "fadeIn", so a pending restart cannot fire after the fade-in.
		transform.parent.gameObject.GetComponent<Animator>().SetTrigger("restart");
		textBestTime.text = string.Empty;
		
		if (raceManager.GetplayerCar() != null)
		{
			racer_Register = raceManager.GetplayerCar().GetComponent<Racer_Register>();
			car_Engine = raceManager.GetplayerCar().GetComponent< RGKCar_Engine >();
		}
	}
	
	
	void Update () 
	{
		if (HudManager.Active)
		{
			StartHud();
			HudManager.Active = false;
		}

		if (racer_Register != null)
			invalidLap.SetActive(racer_Register.invalidLap);

		if (racer_Register != null && car_Engine != null)
        {   
            UpdateSemaphore();
            UpdateSpeedometer();

            textLap.text = raceManager.RaceActiveLap.ToString() + "/" + raceManager.RaceLaps.ToString();

            // Without RacerDetail the frame stops here: lap, lights and needle still update, but
            // standing, time and wrong-way keep their old values.
            if (racer_Register.RacerDetail == null)
                return;
            
			// Zero means no best time yet, so the text stays empty as StartHud left it.
			if (racer_Register.RacerDetail.RacerBestTime != 0)
			{
				textBestTime.text = FormatTime(racer_Register.RacerDetail.RacerBestTime);
			}
            // Shows standing over the racer count, e.g. 2/6.
            textPosition.text = racer_Register.RacerDetail.RacerStanding.ToString() +  "/" + raceManager.racers.Count;
            textTime.text = FormatTime(raceManager.CurrentTime);

            if (racer_Register.RacerDetail.RacerWrongWay)
            {
				imageWrongWay.color = colorAlpha1;
            }
            else
            {
				imageWrongWay.color = colorAlpha0;
            }
        }
	}

    private void UpdateSemaphore()
    {
        // Acts only when the count changes. 5 starts the fade-in, 4 makes all three lights
        // visible, 3 to 1 light one more lamp each, and 0 hides them. Other values are ignored.
        if (raceManager.CurrentCount != internalCountdown)
        {
            internalCountdown = raceManager.CurrentCount;

            if (internalCountdown == 5)
            {
				transform.parent.gameObject.GetComponent<Animator>().ResetTrigger("restart");
				transform.parent.gameObject.GetComponent<Animator>().SetTrigger("fadeIn");
            }
            else if (internalCountdown == 4)
            {
				imageSemaphore1.color = colorAlpha1;
				imageSemaphore2.color = colorAlpha1;
				imageSemaphore3.color = colorAlpha1;
            }
            else if (internalCountdown == 3)
            {
				imageSemaphore1.sprite = spriteSemaphoreOn;
				imageSemaphore2.sprite = spriteSemaphoreOff;
				imageSemaphore3.sprite = spriteSemaphoreOff;
            }
            else if (internalCountdown == 2)
            {
				imageSemaphore1.sprite = spriteSemaphoreOn;
				imageSemaphore2.sprite = spriteSemaphoreOn;
				imageSemaphore3.sprite = spriteSemaphoreOff;
            }
            else if (internalCountdown == 1)
            {
				imageSemaphore1.sprite = spriteSemaphoreOn;	
				imageSemaphore2.sprite = spriteSemaphoreOn;
				imageSemaphore3.sprite = spriteSemaphoreOn;
            }
            else if (internalCountdown == 0)
            {
				imageSemaphore1.color = colorAlpha0;
				imageSemaphore2.color = colorAlpha0;
				imageSemaphore3.color = colorAlpha0;
            }
        }
    }

    private void UpdateSpeedometer()
    {
        // InverseLerp clamps RPM into 0..1 over 0 to 11000, and Lerp maps that to a Z angle from
        // 290 at zero down to 70 at the top. E.g. 5500 RPM gives 0.5 and a 180 degree needle.
        float angle = Mathf.InverseLerp(0, 11000, car_Engine.RPM);

        imageNeedle.gameObject.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(290, 70, angle));

        // Gear 0 shows N, -1 shows R, and any other value shows its number.
        if (car_Engine.Gear == 0)
        {
            textGear.text = "N";
        }
        else if (car_Engine.Gear == -1)
        {
            textGear.text = "R";
        }
        else
        {
            textGear.text = car_Engine.Gear.ToString();
        }
    }

	/// <summary>
	/// Builds minutes, seconds and milliseconds from a TimeSpan, e.g. 83.5 gives 01:23.500. Hours
	/// are dropped, so 3700 seconds reads 01:40.000, and zero or negative input returns 00:00.000.
	/// </summary>
	public static string FormatTime(float TimeValue)
	{
		if (TimeValue > 0)
		{
			System.TimeSpan t = System.TimeSpan.FromSeconds(TimeValue);
			float minutes = t.Minutes;
			float seconds = t.Seconds;
			float miliseconds = t.Milliseconds;
			
			return string.Format("{0:00}:{1:00}.{2:000}", minutes, seconds, miliseconds);
		}
		return "00:00.000";
	}
	
}
