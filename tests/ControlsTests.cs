/*
 * Drives the race's touch and keyboard controls through the InputManager and the two human car
 * controllers. Each test builds the race from RaceTest, lets it run, puts a controller on the
 * player's car, then sets touch flags, tilt, axes or buttons and reads the car, camera, engine and
 * saved profile. InputManager's Configuration and Input are used under the aliases Cfg and Touch;
 * the tests set them directly, and most checks follow a Host.Frame. Each table row lists its
 * inputs and then its expected outputs, in the tuple order named in the comment above the loop.
 */
using System;
using System.Linq;
using RacingGameKit;
using RacingGameKit.RGKCar;
using RacingGameKit.RGKCar.CarControllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Cfg = InputManager.Configuration;
using Touch = InputManager.Input;

public class ControlsTests : RaceTest
{
    /// <summary>The race two seconds in (cars spawned, countdown running), the controller on the player's car.</summary>
    T RaceWith<T>() where T : RGKCar_C2_Base
    {
        // EndScene runs first and then 2.1 seconds of play; the controller is added only
        // afterwards, to the car GetplayerCar returns.
        Host.EndScene();
        Host.Run(2.1f);
        return manager.GetplayerCar().AddComponent<T>();
    }

    [Fact]
    public void TouchButtonsFollowTheSettings()
    {
        Host.EndScene();
        // Each case is accelerometer, automatic throttle, then the visible buttons, where "LR12"
        // stands for steer left, steer right, throttle 1 and throttle 2, and '-' marks a hidden
        // button. For example, without accelerometer or auto throttle, "LR-2" shows both steer
        // buttons and throttle 2.
        foreach (var c in new (bool acc, bool auto, string shown)[] { (true, true, "----"), (true, false, "--1-"), (false, true, "LR--"), (false, false, "LR-2") })
        {
            GameManager.Configuration = new Config { Accelerometer = c.acc, AutomaticThrottle = c.auto, Sensibility = 0.7f };
            // The config is saved and a new InputManager is wired for every case, so each case
            // starts from the stored settings.
            StorageManager.SaveConfigData();
            InputManager input = Wired<InputManager>("Input");
            // The WHEEL set on the component does not survive: after a frame,
            // Cfg.SteerInputControl is ACC with the accelerometer and BUTTON without it.
            input.steerInputControl = SteerInputType.WHEEL;
            Host.Frame();
            Button[] buttons = { input.buttonSteerLeft, input.buttonSteerRight, input.buttonThrootle1, input.buttonThrootle2 };
            Assert.Equal(c.shown, new string(buttons.Select((b, i) => b.gameObject.activeSelf ? "LR12"[i] : '-').ToArray()));
            Assert.Equal(c.acc ? SteerInputType.ACC : SteerInputType.BUTTON, Cfg.SteerInputControl);
            Assert.Equal(new object[] { c.auto, 0.7f }, new object[] { Cfg.AutoThrootle, Cfg.SteeringSensitivity });
        }
    }

    [Fact]
    public void RaceControlsReachTheCarAndCameraAndExitToTheMenu()
    {
        BuildRace();
        InputManager input = Wired<InputManager>("Input");
        // Desafio 3 is stored before the race; with it, the exit below uses up consumables,
        // whereas with Desafio -2 a second exit does not.
        PlayerPrefs.SetInt("Desafio", 3);
        RGKCar_C2_Human_Mobile car = RaceWith<RGKCar_C2_Human_Mobile>();
        Host.RunUntil(() => manager.IsRaceStarted, 6);
        Host.Frame();

        // Each press must set the matching Touch flag and each release must clear it, with no
        // frame in between.
        foreach (var f in new (Action press, Action release, Func<bool> flag)[] {
            (input.OnThrootlePress, input.OnThrootleRelease, () => Touch.Throotle), (input.OnBrakePress, input.OnBrakeRelease, () => Touch.Brake),
            (input.OnSteerLeftPress, input.OnSteerLeftRelease, () => Touch.SteerLeft), (input.OnSteerRightPress, input.OnSteerRightRelease, () => Touch.SteerRight) })
        {
            f.press();
            Assert.True(f.flag());
            f.release();
            Assert.False(f.flag());
        }
        input.OnBackViewPress();
        Host.Frame();
        Assert.True(raceCamera.IsBackView);
        input.OnBackViewRelease();
        Host.Frame();
        Assert.False(raceCamera.IsBackView);

        RGKCar_Engine engine = car.GetComponent<RGKCar_Engine>();
        // The car is in gear 2, so shifting up gives 3 and shifting down returns to 2.
        input.OnShiftUpClick();
        Assert.Equal(3, engine.CurrentGear);
        input.OnShiftDownClick();
        Assert.Equal(2, engine.CurrentGear);
        // Respawn places the car on the waypoint child at the player's CurrentDistancePointIndex,
        // here child 3.
        Player.CurrentDistancePointIndex = 3;
        input.OnRespawnClick();
        Assert.Equal(waypoints.transform.GetChild(3).position, car.transform.position);
        input.OnCameraClick();
        Assert.Equal(1, raceCamera.CurrentCamera);

        // A time scale other than 1 shows that unpausing restores the earlier value, 0.5, rather
        // than 1.
        Time.timeScale = 0.5f;
        input.OnPauseClick();
        float clock = manager.CurrentTime;
        Host.Frame();
        // While paused, a frame must leave manager.CurrentTime at the value read before it.
        Assert.Equal(new object[] { true, 0f, true, clock }, new object[] { input.pausePanel.activeSelf, Time.timeScale, AudioListener.pause, manager.CurrentTime });
        input.OnPauseClick();
        Assert.Equal(new object[] { false, 0.5f, false }, new object[] { input.pausePanel.activeSelf, Time.timeScale, AudioListener.pause });

        input.OnPauseClick();
        // The exit happens from the pause panel. The first four consumables each drop by one (1,
        // 1, 2, 3 become 0, 0, 1, 2), Consumible5, set to -1 here, is saved as is, the time scale
        // returns to 1 and audio resumes.
        GameManager.Player.Consumible5 = -1;
        input.ExitRace();
        Assert.Equal(new object[] { "3 Menu", 1f, false }, new object[] { Host.RequestedScene, Time.timeScale, AudioListener.pause });
        StorageManager.LoadUserData();
        User p = GameManager.Player;
        Assert.Equal(new[] { 0, 0, 1, 2, -1 }, new[] { p.Consumible1, p.Consumible2, p.Consumible3, p.Consumible4, p.Consumible5 });
        // With Desafio -2 the second exit takes nothing, so Consumible3 reloads as 1.
        PlayerPrefs.SetInt("Desafio", -2);
        input.ExitRace();
        StorageManager.LoadUserData();
        Assert.Equal(1, GameManager.Player.Consumible3);

        // Left from the pause panel: the next race's first press pauses.
        input.OnPauseClick();
        Assert.Equal(new object[] { true, 0f }, new object[] { input.pausePanel.activeSelf, Time.timeScale });
    }

    [Fact]
    public void MobileControllerDrivesFromTouchesTiltAndWheel()
    {
        BuildRace();
        RGKCar_C2_Human_Mobile car = RaceWith<RGKCar_C2_Human_Mobile>();
        // The keys map tilts of -0.25, 0 and 0.25 to steering of -1, 0 and 1.
        car.SteeringCurve = new AnimationCurve(new Keyframe(-0.25f, -1), new Keyframe(0, 0), new Keyframe(0.25f, 1));
        RGKCar_Engine engine = car.GetComponent<RGKCar_Engine>();
        // A handbrake set before the start must read 0 once the race runs, with the car in gear 2
        // on the automatic box.
        car.handbrake = 1;
        Host.RunUntil(() => manager.IsRaceStarted, 6);
        Host.Frame();
        Assert.Equal(new object[] { 2, 0f, true }, new object[] { engine.CurrentGear, car.handbrake, car.CarSetup.EngineData.Automatic });
        // A gear 0 set by hand is kept after a frame.
        engine.CurrentGear = 0;
        Host.Frame();
        Assert.Equal(0, engine.CurrentGear);

        Cfg.SteerInputControl = SteerInputType.BUTTON;
        // auto throttle, gear, throttle and brake touched -> throttle pressed, brake pressed
        foreach (var c in new[] { (false, 2, true, false, true, false), (false, 2, true, true, false, true), (false, 0, true, false, false, true),
            (false, 0, false, true, true, false), (true, 2, false, false, true, false), (true, 2, false, true, false, true),
            (true, 0, false, false, false, true), (true, 0, false, true, true, false) })
        {
            // In gear 2, a throttle touch gives throttle, and the brake wins when both are
            // touched. In gear 0 the outputs swap, so a throttle touch gives brake and a brake
            // touch gives throttle. Auto throttle behaves as a held throttle touch, so with no
            // touches gear 2 gives throttle and gear 0 gives brake.
            Cfg.AutoThrootle = c.Item1;
            engine.CurrentGear = c.Item2;
            Touch.Throotle = c.Item3;
            Touch.Brake = c.Item4;
            Host.Frame();
            Assert.Equal((c.Item5, c.Item6), (car.ThrottlePressed, car.BrakePressed));
        }

        // With sensitivity 4 in ACC mode without the curve, a tilt of 0.3 is expected as 0.6 and a
        // tilt of 1 is capped at 1; inverting flips the sign.
        Cfg.SteeringSensitivity = 4;
        Touch.Wheel = 0.7f;
        // mode, curve, X axis, inverted, tilt -> steering
        foreach (var c in new[] { (SteerInputType.ACC, false, true, false, 0.3f, 0.6f), (SteerInputType.ACC, false, true, true, 0.3f, -0.6f),
            (SteerInputType.ACC, false, true, false, 1f, 1f), (SteerInputType.ACC, false, false, false, -0.2f, -0.4f), (SteerInputType.ACC, false, false, true, -0.2f, 0.4f),
            (SteerInputType.ACC, true, true, false, -0.1f, -0.4f), (SteerInputType.ACC, true, true, true, -0.1f, 0.4f), (SteerInputType.ACC, true, false, false, 0.1f, 0.4f),
            (SteerInputType.ACC, true, false, true, 0.1f, -0.4f), (SteerInputType.WHEEL, false, true, false, 0.3f, 0.7f), (SteerInputType.BUTTON, true, true, false, 0.3f, 0f) })
        {
            Cfg.SteerInputControl = c.Item1;
            // With UseCurve, the expected values change: -0.1 on X gives -0.4, 0.1 on Y gives 0.4,
            // and inverting flips these as well.
            car.UseCurve = c.Item2;
            Cfg.UseXAxis = c.Item3;
            Cfg.InvertAxis = c.Item4;
            // The tilt goes on x when UseXAxis is set and on y otherwise; the other axis holds 0.9
            // and must not affect the result. WHEEL takes Touch.Wheel, 0.7, whatever the tilt, and
            // BUTTON with no steer touch gives 0.
            UnityEngine.Input.acceleration = c.Item3 ? new Vector3(c.Item5, 0.9f, 0) : new Vector3(0.9f, c.Item5, 0);
            Host.Frame();
            Assert.Equal(c.Item6, car.steerInput, 4);
        }
        // With both steer touches held the result is -1, so left wins; with only right held it is
        // 1.
        Touch.SteerLeft = Touch.SteerRight = true;
        Host.Frame();
        Assert.Equal(-1, car.steerInput);
        Touch.SteerLeft = false;
        Host.Frame();
        Assert.Equal(1, car.steerInput);

        // With AutoBrake in gear 3, near waypoint child 7 a full throttle becomes -0.01 at 140
        // km/h and -0.1 at 170, and stays 1 at 100; at child 0 it stays 1 even at 250.
        GameManager.Configuration.AutoBrake = true;
        engine.CurrentGear = 3;
        // waypoint (child index), speed -> throttle 1 becomes
        foreach (var c in new[] { (7, 140f, -0.01f), (7, 170f, -0.1f), (7, 100f, 1f), (0, 250f, 1f) })
        {
            Player.CurrentDistancePointIndex = c.Item1;
            engine.SpeedAsKM = c.Item2;
            car.throttle = 1;
            Host.Frame();
            Assert.Equal(c.Item3, car.throttle, 4);
        }

        // Once the racer is finished, steer and throttle must be 0, handbrake 0.5 and gear 1.
        Player.IsRacerFinished = true;
        Host.Frame();
        Assert.Equal(new object[] { 0f, 0f, 0.5f, 1 }, new object[] { car.steer, car.throttle, car.handbrake, engine.CurrentGear });
    }

    [Fact]
    public void DesktopControllerRollsOnAMovementStartAndResetsOnlyWhileRacing()
    {
        BuildRace();
        // With a Movement start the car rolls before the start: the next frame gives full throttle
        // on the manual box, and ResetVehicle counts no recovery yet.
        manager.RaceStartType = RaceStartTypeEnum.Movement;
        RGKCar_C2_Human_Desktop car = RaceWith<RGKCar_C2_Human_Desktop>();
        RGKCar_Engine engine = car.GetComponent<RGKCar_Engine>();
        UnityEngine.Input.buttonsDown.Add("ResetVehicle");
        Host.Frame();
        Assert.Equal(new object[] { 1f, 1f, true, false, 0 }, new object[] { car.throttle, car.throttleInput, car.ThrottlePressed, car.CarSetup.EngineData.Automatic, car.RecoverCount });

        UnityEngine.Input.buttonsDown.Clear();
        Host.RunUntil(() => manager.IsRaceStarted, 6);
        UnityEngine.Input.axes["Throttle"] = 1;
        UnityEngine.Input.axes["Horizontal"] = -0.5f;
        UnityEngine.Input.axes["Handbrake"] = 1;
        // After the start, ShiftUp takes gear 2 to 3, the box turns automatic, and the held
        // ResetVehicle now counts one recovery.
        UnityEngine.Input.buttonsDown.UnionWith(new[] { "ShiftUp", "ResetVehicle" });
        Host.Frame();
        Assert.Equal(new object[] { 3, true, false, -0.5f, 1f, true, 1 },
            new object[] { engine.CurrentGear, car.ThrottlePressed, car.BrakePressed, car.steerInput, car.handbrake, car.CarSetup.EngineData.Automatic, car.RecoverCount });

        UnityEngine.Input.buttonsDown.Remove("ShiftUp");
        // ResetVehicle is still held, so this frame counts a second recovery; throttle 1 in gear 0
        // reads as brake, as it does on mobile.
        engine.CurrentGear = 0;
        UnityEngine.Input.axes["Handbrake"] = 0;
        Host.Frame();
        Assert.Equal(new object[] { false, true, 0f, 2 }, new object[] { car.ThrottlePressed, car.BrakePressed, car.handbrake, car.RecoverCount });

        // After the finish, the held ResetVehicle no longer counts, so RecoverCount stays 2, while
        // steering goes to 0, handbrake to 0.5 and gear to 1.
        Player.IsRacerFinished = true;
        Host.Frame();
        Assert.Equal(new object[] { 0f, 0.5f, 1, 2 }, new object[] { car.steerInput, car.handbrake, engine.CurrentGear, car.RecoverCount });
    }
}
