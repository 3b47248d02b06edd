/*
 * Builds a settings screen that mirrors GameManager.Configuration in UI toggles and a slider, and
 * writes user changes back to it. Start first turns off each control's persistent onValueChanged
 * listeners, then sets every control from the stored configuration, then turns the listeners back
 * on. This way, loading the screen runs no change handler. After that, ChangeValue and
 * OnOpponetsChangeValue copy control state into the configuration and call
 * StorageManager.SaveConfigData on each change.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ConfigWindow : MonoBehaviour {
    /// <summary>
    /// Each boolean setting uses a pair of toggles: the "1" toggle is set to the stored value and
    /// the "2" toggle to its opposite. opponentsToggle1 to 3 stand for 6, 9 and 12 opponents.
    /// </summary>
    public Toggle musicToggle1;
    public Toggle musicToggle2;
    public Toggle radioToggle1;
    public Toggle radioToggle2;
    public Toggle automaticBrakeToggle1;
    public Toggle automaticBrakeToggle2;
    public Toggle automaticThrottleToggle1;
    public Toggle automaticThrottleToggle2;
    public Slider sensibilitySlider;
    public Toggle accelerometerToggle1;
    public Toggle accelerometerToggle2;
    public Toggle opponentsToggle1;
    public Toggle opponentsToggle2;
    public Toggle opponentsToggle3;
    void Start () {
        // Muting must come before any isOn assignment. Otherwise setting musicToggle1 could run a
        // persistent handler such as ChangeValue, which would read the other toggles while they
        // still hold scene defaults and save those over the stored configuration.
        DisableToggle (musicToggle1);
        DisableToggle (musicToggle2);
        DisableToggle (opponentsToggle1);
        DisableToggle (opponentsToggle2);
        DisableToggle (opponentsToggle3);
        DisableToggle (radioToggle1);
        DisableToggle (radioToggle2);
        DisableToggle (automaticBrakeToggle1);
        DisableToggle (automaticBrakeToggle2);
        DisableToggle (automaticThrottleToggle1);
        DisableToggle (automaticThrottleToggle2);
        DisableToggle (accelerometerToggle1);
        DisableToggle (accelerometerToggle2);

        musicToggle1.isOn = GameManager.Configuration.Music;
        musicToggle2.isOn = !GameManager.Configuration.Music;

        // Only 6 and 9 have their own checks, so any other stored count, whether 12 or something
        // unexpected, selects opponentsToggle3.
        if (GameManager.Configuration.Opponents == 6) {
            opponentsToggle1.isOn = true;
            opponentsToggle2.isOn = false;
            opponentsToggle3.isOn = false;
        } else if (GameManager.Configuration.Opponents == 9) {
            opponentsToggle1.isOn = false;
            opponentsToggle2.isOn = true;
            opponentsToggle3.isOn = false;
        } else {
            opponentsToggle1.isOn = false;
            opponentsToggle2.isOn = false;
            opponentsToggle3.isOn = true;
        }

        radioToggle1.isOn = GameManager.Configuration.Radio;
        radioToggle2.isOn = !GameManager.Configuration.Radio;

        automaticBrakeToggle1.isOn = GameManager.Configuration.AutoBrake;
        automaticBrakeToggle2.isOn = !GameManager.Configuration.AutoBrake;

        automaticThrottleToggle1.isOn = GameManager.Configuration.AutomaticThrottle;
        automaticThrottleToggle2.isOn = !GameManager.Configuration.AutomaticThrottle;

        accelerometerToggle1.isOn = GameManager.Configuration.Accelerometer;
        accelerometerToggle2.isOn = !GameManager.Configuration.Accelerometer;

        // Re-enabling sets every persistent listener to RuntimeOnly, whatever call state it had in
        // the editor before Start ran.
        EnableToggle (musicToggle1);
        EnableToggle (musicToggle2);
        EnableToggle (opponentsToggle1);
        EnableToggle (opponentsToggle2);
        EnableToggle (opponentsToggle3);
        EnableToggle (radioToggle1);
        EnableToggle (radioToggle2);
        EnableToggle (automaticBrakeToggle1);
        EnableToggle (automaticBrakeToggle2);
        EnableToggle (automaticThrottleToggle1);
        EnableToggle (automaticThrottleToggle2);
        EnableToggle (accelerometerToggle1);
        EnableToggle (accelerometerToggle2);

        // The slider gets the same mute, set and unmute sequence, so loading Sensibility does not
        // trigger a save.
        DisableSlider(sensibilitySlider);
        sensibilitySlider.value = GameManager.Configuration.Sensibility;
        EnableSlider(sensibilitySlider);
	}

    void DisableToggle(Toggle toggle) {
        // This only affects listeners serialized on the event. Listeners added in code with
        // AddListener still fire while the toggle is muted.
        for (int i = 0; i < toggle.onValueChanged.GetPersistentEventCount(); i++) {
            toggle.onValueChanged.SetPersistentListenerState(i, UnityEventCallState.Off);
        }
    }
    void EnableToggle(Toggle toggle) {
        for (int i = 0; i < toggle.onValueChanged.GetPersistentEventCount (); i++) {
            toggle.onValueChanged.SetPersistentListenerState (i, UnityEventCallState.RuntimeOnly);
        }
    }
    void DisableSlider(Slider slider) {
        for (int i = 0; i < slider.onValueChanged.GetPersistentEventCount (); i++) {
            slider.onValueChanged.SetPersistentListenerState (i, UnityEventCallState.Off);
        }
    }
    void EnableSlider(Slider slider) {
        for (int i = 0; i < slider.onValueChanged.GetPersistentEventCount (); i++) {
            slider.onValueChanged.SetPersistentListenerState (i, UnityEventCallState.RuntimeOnly);
        }
    }

    /// <summary>
    /// Only the "1" toggle of each pair is read, so a pair is trusted to hold opposite values. The
    /// opponent count is not written here. Every call saves all of these settings at once.
    /// </summary>
    public void ChangeValue() {
        GameManager.Configuration.Music = musicToggle1.isOn;
        GameManager.Configuration.Radio = radioToggle1.isOn;
        GameManager.Configuration.AutoBrake = automaticBrakeToggle1.isOn;
        GameManager.Configuration.AutomaticThrottle = automaticThrottleToggle1.isOn;
        GameManager.Configuration.Accelerometer = accelerometerToggle1.isOn;
        GameManager.Configuration.Sensibility = sensibilitySlider.value;

        StorageManager.SaveConfigData ();
    }

    public void OnOpponetsChangeValue(Toggle toggle) {
        // Switching options usually raises an event for the toggle going off as well as the one
        // going on. Ignoring the "off" event means each selection saves exactly once. A toggle
        // that is none of the three changes nothing.
        if (toggle.isOn) {
            if (toggle == opponentsToggle1) {
                GameManager.Configuration.Opponents = 6;
                StorageManager.SaveConfigData ();
            }
            if (toggle == opponentsToggle2) {
                GameManager.Configuration.Opponents = 9;
                StorageManager.SaveConfigData ();
            }
            if (toggle == opponentsToggle3) {
                GameManager.Configuration.Opponents = 12;
                StorageManager.SaveConfigData ();
            }
        }
    }
}
