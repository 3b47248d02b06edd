/*
 * Connects touch buttons and stored settings to the car controls through two static classes. Start
 * merges inspector values, an optional stored configuration and one device-specific override into
 * InputManager.Configuration. It then shows only the on-screen buttons that match the steering
 * mode and throttle setting. Press and release handlers write held-button state into
 * InputManager.Input, while the shift, respawn and camera handlers act directly on the car
 * controller and race camera. Pause toggles the global time scale and audio, and ExitRace
 * decrements the player's Consumible counters, saves the user and loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using RacingGameKit;
using RacingGameKit.RGKCar.CarControllers;

public class InputManager : MonoBehaviour
{
    public SteerInputType steerInputControl;
	public bool invertAxis;
	public bool useXAxis;
	public bool autoThrootle;
	public bool autoGear;

    /// <summary>
    /// When true, Start replaces steering mode, auto throttle and sensitivity with stored
    /// configuration values. Invert axis, X axis and auto gear keep the inspector values either
    /// way.
    /// </summary>
    public bool useDinamicConfiguration = true;
    public float steeringSensitivity = 5f;

    public Button buttonThrootle1;
	public Button buttonThrootle2;
	public Button buttonSteerLeft;
	public Button buttonSteerRight;
	public GameObject pausePanel;

    private Race_Camera race_Camera;
    private RGKCar_C2_Base car_C2_Base;

	/// <summary>
	/// Time scale in effect when pause began, restored on resume; defaults to 1.
	/// </summary>
	float savedTimeScale = 1;

	/// <summary>
	/// Static, so the values are shared by all code and persist across scenes until a Start writes
	/// them again.
	/// </summary>
	public static class Configuration
    {
		public static SteerInputType SteerInputControl;
        public static float SteeringSensitivity;
        public static bool InvertAxis;
       	public static bool UseXAxis;
        public static bool AutoThrootle;
        public static bool AutoGear;
    }

    /// <summary>
    /// Inside InputManager this nested class hides UnityEngine.Input, so Input here means these
    /// flags. Each bool is set by a press handler and cleared by the matching release, so it
    /// reflects a held button.
    /// </summary>
    public static class Input
    {
        public static bool Throotle;
        public static bool Brake;
        public static bool SteerLeft;
        public static bool SteerRight;
		public static bool Pause;
        public static float Wheel;
        public static bool BackView;
    }
	
	// Use this for initialization
	void Start () 
	{
		// One device model forces the axis settings before they are copied below. The dynamic
		// configuration never touches these two, so this override always wins on that device.
		if (SystemInfo.deviceModel == "BANGHO AERO J05")
		{
			useXAxis = false;
			invertAxis = true;
		}

        InputManager.Configuration.SteerInputControl = steerInputControl;
        InputManager.Configuration.SteeringSensitivity = steeringSensitivity;
        InputManager.Configuration.InvertAxis = invertAxis;
        InputManager.Configuration.UseXAxis = useXAxis;
        InputManager.Configuration.AutoThrootle = autoThrootle;
        InputManager.Configuration.AutoGear = autoGear;

        // Runs after the copy above, so stored values replace the inspector ones for the fields it
        // sets.
        if (useDinamicConfiguration)
        {
            LoadDinamicConfiguration();
        }

		// Button layout by mode. Accelerometer with auto throttle hides all four buttons, and
		// accelerometer without it shows only buttonThrootle1. Button steering shows both steer
		// buttons and adds buttonThrootle2 only when throttle is manual. Any other SteerInputType
		// leaves the buttons as placed in the scene.
		if (InputManager.Configuration.SteerInputControl == SteerInputType.ACC && InputManager.Configuration.AutoThrootle == true)
			{
                buttonSteerLeft.gameObject.SetActive(false);
                buttonSteerRight.gameObject.SetActive(false);
                buttonThrootle1.gameObject.SetActive(false);
                buttonThrootle2.gameObject.SetActive(false);
			}
		else if (InputManager.Configuration.SteerInputControl == SteerInputType.ACC && InputManager.Configuration.AutoThrootle == false)
        {
			buttonSteerLeft.gameObject.SetActive(false);
			buttonSteerRight.gameObject.SetActive(false);
            buttonThrootle1.gameObject.SetActive(true);
            buttonThrootle2.gameObject.SetActive(false);
		}
		else if (InputManager.Configuration.SteerInputControl == SteerInputType.BUTTON && InputManager.Configuration.AutoThrootle == true)
		{
			buttonSteerLeft.gameObject.SetActive(true);
			buttonSteerRight.gameObject.SetActive(true);
			buttonThrootle1.gameObject.SetActive(false);
			buttonThrootle2.gameObject.SetActive(false);
		}
		else if (InputManager.Configuration.SteerInputControl == SteerInputType.BUTTON && InputManager.Configuration.AutoThrootle == false)
		{
			buttonSteerLeft.gameObject.SetActive(true);
			buttonSteerRight.gameObject.SetActive(true);
			buttonThrootle1.gameObject.SetActive(false);
			buttonThrootle2.gameObject.SetActive(true);
		}

        // Null when the scene has no Race_Camera; Update and OnCameraClick check for that.
        race_Camera = FindObjectOfType(typeof(Race_Camera)) as Race_Camera;
    }

    private void LoadDinamicConfiguration()
    {
        // Must load before GameManager.Configuration is read below.
        StorageManager.LoadConfigData();

        if (GameManager.Configuration.Accelerometer)
        {
            InputManager.Configuration.SteerInputControl = SteerInputType.ACC;
        }
        else
        {
            InputManager.Configuration.SteerInputControl = SteerInputType.BUTTON;
        }

        InputManager.Configuration.AutoThrootle = GameManager.Configuration.AutomaticThrottle;
        InputManager.Configuration.SteeringSensitivity = GameManager.Configuration.Sensibility;
    }

    // Update is called once per frame
	void Update () 
	{
        // ShowBackView is called every frame while the back-view button is held.
        if (InputManager.Input.BackView)
        {
            if (race_Camera != null)
            {
                race_Camera.ShowBackView();
            }
        }
        // The controller is looked up lazily once the camera has a target vehicle; until then
        // respawn and shift clicks do nothing.
        if (car_C2_Base == null && race_Camera != null && race_Camera.TargetVehicle != null)
        {
            car_C2_Base = race_Camera.TargetVehicle.parent.GetComponent<RGKCar_C2_Base>();
        }
	}

	public void ExitRace()
	{
		// A Desafio value of -2 skips the decrement; otherwise every Consumible counter not equal
		// to -1 drops by one.
		int desafio = PlayerPrefs.GetInt ("Desafio");
		if(desafio != -2)
		{
			if(GameManager.Player.Consumible1 != -1)GameManager.Player.Consumible1--;
			if(GameManager.Player.Consumible2 != -1)GameManager.Player.Consumible2--;
			if(GameManager.Player.Consumible3 != -1)GameManager.Player.Consumible3--;
			if(GameManager.Player.Consumible4 != -1)GameManager.Player.Consumible4--;
			if(GameManager.Player.Consumible5 != -1)GameManager.Player.Consumible5--;
		}
		GameManager.SaveUser();
		// Time scale, audio pause and the pause flag are global and survive loading a scene. They
		// are reset here so a paused race does not leave the menu frozen or the next race paused.
		Time.timeScale = 1;
		AudioListener.pause = false;
		InputManager.Input.Pause = false;
		Application.LoadLevel("3 Menu");
	}

	#region "Button Events"

	public void OnThrootlePress()
	{
		InputManager.Input.Throotle = true;
	}
	public void OnThrootleRelease()
	{
		InputManager.Input.Throotle = false;
	}

	public void OnBrakePress()
	{
		InputManager.Input.Brake = true;
	}
	public void OnBrakeRelease()
	{
		InputManager.Input.Brake = false;
	}

	public void OnSteerLeftPress()
	{
		InputManager.Input.SteerLeft = true;
	}
	public void OnSteerLeftRelease()
	{
		InputManager.Input.SteerLeft = false;
	}

	public void OnSteerRightPress()
	{
		InputManager.Input.SteerRight = true;
	}
	public void OnSteerRightRelease()
	{
		InputManager.Input.SteerRight = false;
	}

	public void OnBackViewPress()
	{
		InputManager.Input.BackView = true;
	}
	public void OnBackViewRelease()
	{
		InputManager.Input.BackView = false;
	}

	public void OnPauseClick()
	{
		// Toggle. Pausing stores the current time scale and freezes time and audio. Resuming
		// restores that scale, e.g. 0.5 if the race was slowed when paused.
		if (InputManager.Input.Pause)
        {
            pausePanel.SetActive(false);
            Time.timeScale = savedTimeScale;
			AudioListener.pause = false;
            InputManager.Input.Pause = false;
        }
        else
        {
            pausePanel.SetActive(true);
            savedTimeScale = Time.timeScale;
            Time.timeScale = 0;
			AudioListener.pause = true;
            InputManager.Input.Pause = true;
        }
	}	

	public void OnRespawnClick()
	{
		if (car_C2_Base != null)
			car_C2_Base.RecoverCar();
	}

	public void OnShiftUpClick()
	{
		if (car_C2_Base != null)
			car_C2_Base.ShiftUp();
	}

	public void OnShiftDownClick()
	{
		if (car_C2_Base != null)
			car_C2_Base.ShiftDown();
	}

    public void OnCameraClick()
    {
        if (race_Camera != null)
        {
            race_Camera.ChangeCamera();
        }
    }

	#endregion
}
