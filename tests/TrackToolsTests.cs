/*
 * Builds small tracks and cars from bare components and checks the track and car helpers after a
 * frame. The waypoint tools turn marker children into a numbered, closed waypoint loop, or rotate
 * or reverse an existing order. LoadSpecificData hands track objects to Race_Manager, and
 * VelocitySetter records top speeds on waypoints. The car scripts set steering by speed, pick
 * engine power and flag trigger overlaps; Near compares positions and directions to within 0.001.
 */
using System.Linq;
using RacingGameKit;
using RacingGameKit.RGKCar;
using UnityEngine;
using Xunit;

public class TrackToolsTests : GameTest
{
    static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 1e-3f, a + " != " + b); }

    static Transform At(string name, Component parent, float x, float z)
    {
        Transform t = Add<Transform>(name, parent);
        t.position = new Vector3(x, 0, z);
        return t;
    }

    [Fact]
    public void WaypointToolsBuildReverseAndRenumber()
    {
        GameObject prefab = new GameObject("Start");
        ConverToWP tool = Add<ConverToWP>("Track");
        tool.startWP = prefab; tool.maxWidwLengt = 8;
        // Four markers around a 10 × 10 square, with the start marker second.
        At("a", tool, 0, 0); At("Start", tool, 10, 0); At("b", tool, 10, 10); At("c", tool, 0, 10);
        ConverToWP none = Add<ConverToWP>("NoStart");
        none.startWP = prefab; At("a", none, 5, 5);
        SetStartWaypoint loop = Add<SetStartWaypoint>("Loop");
        // Children 01–05, with the third, 03, chosen as the start.
        for (int i = 1; i <= 5; i++) At(i.ToString("00"), loop, i, 0);
        loop.startWaypoint = loop.transform.GetChild(2).gameObject;
        Host.EndScene();
        Host.Frame();

        // The tool without a child named Start builds nothing, so only one waypoint manager
        // appears.
        Assert.Single(Object.FindObjectsOfType<WayPointManager>());
        Transform wp = GameObject.Find("_WayPoints").transform;
        Assert.True(wp.GetComponent<WayPointManager>().CloseSpline);
        // Waypoints begin at the Start marker and follow child order, each facing the next and the
        // last facing the first. Widths come from maxWidwLengt 8 on both sides, and brake speeds
        // start at 0.
        Vector3[] pos = { new Vector3(10, 0, 0), new Vector3(10, 0, 10), new Vector3(0, 0, 10), Vector3.zero };
        for (int i = 0; i < 4; i++)
        {
            Transform w = wp.GetChild(i);
            Assert.Equal((i + 1).ToString("00"), w.name);
            Near(pos[i], w.position);
            Near((pos[(i + 1) % 4] - pos[i]).normalized, w.forward);
            WayPointItem item = w.GetComponent<WayPointItem>();
            Assert.Equal(new[] { 8f, 8f, 0, 0 }, new[] { item.LeftWide, item.RightWide, item.SoftBrakeSpeed, item.HardBrakeSpeed });
        }
        // The children after the chosen start move to the front, and the start ends up last.
        Assert.Equal(new[] { "04", "05", "01", "02", "03" }, loop.transform.Cast<Transform>().Select(t => t.name));

        wp.GetChild(0).GetComponent<WayPointItem>().LeftWide = 3;
        // Reversing from the second waypoint gives the order 02, 01, 04, 03, renamed without the
        // leading zero; the first now faces from (10, 10) toward (10, 0).
        wp.gameObject.AddComponent<InvertDirection>().startWaypoint = wp.GetChild(1).gameObject;
        Host.Frame();
        Assert.Equal(new[] { "2", "1", "4", "3" }, wp.Cast<Transform>().Select(t => t.name));
        Near(new Vector3(0, 0, -1), wp.GetChild(0).forward);
        WayPointItem first = wp.GetChild(0).GetComponent<WayPointItem>();
        // The 3 set on the old first waypoint's left side now appears as the new first waypoint's
        // right width.
        Assert.Equal(new[] { 8f, 3f }, new[] { first.LeftWide, first.RightWide });
    }

    [Fact]
    public void TrackDataGoesToRaceManagerAndVelocitySetterKeepsTopSpeeds()
    {
        Race_Manager rm = Add<Race_Manager>("_RaceManager");
        Transform scene = Add<Transform>("Scene");
        LoadSpecificData data = Add<LoadSpecificData>("Track", scene);
        WayPointManager wps = Add<WayPointManager>("WayPoints", data);
        WayPointItem[] items = Enumerable.Range(1, 3).Select(i => Add<WayPointItem>(i.ToString("00"), wps)).ToArray();
        // Brake speeds are preset to 50 so that the load can be seen clearing them.
        foreach (WayPointItem i in items) i.SoftBrakeSpeed = i.HardBrakeSpeed = 50;
        data.wayPoints = wps.gameObject;
        data.spawPoints = Add<Transform>("Spawn", data).gameObject;
        data.checkPoints = Add<Transform>("Check", data).gameObject;
        data.startPoint = Add<Transform>("StartPoint", data).gameObject;
        Racer_Register car = Add<Racer_Register>("Car");
        car.RaceManager = rm;
        RGKCar_Engine engine = car.gameObject.AddComponent<RGKCar_Engine>();
        car.gameObject.AddComponent<VelocitySetter>();
        Host.EndScene();
        Host.Frame();

        // The start point doubles as the finish point, and each handed object is moved under the
        // track's parent, Scene.
        Assert.Equal(new object[] { wps.gameObject, data.spawPoints, data.checkPoints, data.startPoint, data.startPoint },
            new object[] { rm.Waypoints, rm.SpawnPoints, rm.CheckPoints, rm.StartPoint, rm.FinishPoint });
        Assert.All(new[] { rm.Waypoints, rm.SpawnPoints, rm.CheckPoints, rm.StartPoint }, g => Assert.Same(scene, g.transform.parent));
        Assert.All(items, i => Assert.Equal(0, i.SoftBrakeSpeed + i.HardBrakeSpeed));

        rm.CreateDistanceMeasurementTransforms();
        // Each step gives the car's distance point index and speed in km/h: index 1 at 100 and
        // then 80, then index 2 at 70. The soft speed keeps the highest value seen (100, not 80),
        // the hard speed is 10 more, and item 0 is never reached so it stays 0.
        foreach (var step in new[] { new[] { 1, 100 }, new[] { 1, 80 }, new[] { 2, 70 } })
        {
            car.CurrentDistancePointIndex = step[0]; engine.SpeedAsKM = step[1];
            Host.Frame();
        }
        Assert.Equal(new[] { 0f, 100, 70 }, items.Select(i => i.SoftBrakeSpeed));
        Assert.Equal(new[] { 0f, 110, 80 }, items.Select(i => i.HardBrakeSpeed));
    }

    [Fact]
    public void CarTweaksNarrowSteeringDrawPowerAndFlagOverlaps()
    {
        Rigidbody body = Add<Rigidbody>("Car");
        GameObject car = body.gameObject;
        RGKCar_Setup setup = car.AddComponent<RGKCar_Setup>();
        Servo servo = car.AddComponent<Servo>();
        servo.wheel1 = Add<RGKCar_Wheel>("FL", body);
        servo.wheel2 = Add<RGKCar_Wheel>("FR", body);
        Collider box = car.AddComponent<BoxCollider>();
        RGKCar_CarCollider cc = car.AddComponent<RGKCar_CarCollider>();
        RandomEngine random = car.AddComponent<RandomEngine>();
        RGKCar_Setup[] ai = Enumerable.Range(0, 200).Select(i =>
        {
            RGKCar_Setup s = Add<RGKCar_Setup>("AI");
            s.gameObject.AddComponent<TemporalPowerEngineAI>();
            return s;
        }).ToArray();
        Host.EndScene();

        // Across 200 AI cars every power lies within 240–310 kW, and both ends of the range are
        // reached.
        float[] kw = ai.Select(s => s.EngineData.EngineMaxPowerKw).ToArray();
        Assert.All(kw, p => Assert.InRange(p, 240f, 310f));
        Assert.True(kw.Min() < 250 && kw.Max() > 300);

        // Each pair is a speed in km/h, set as m/s by dividing by 3.6, and the expected steering
        // limit for the setup and both front wheels: 10 at 30, 6 at 155 and 2 at 300.
        foreach (var pair in new[] { new[] { 30f, 10 }, new[] { 155f, 6 }, new[] { 300f, 2 } })
        {
            body.velocity = new Vector3(0, 0, pair[0] / 3.6f);
            Host.Frame();
            foreach (float a in new[] { setup.WheelData.MaxSteeringAngle, servo.wheel1.maxSteeringAngle, servo.wheel2.maxSteeringAngle })
                Assert.Equal(pair[1], a, 3);
        }

        random.PowerKwRange = 60;
        // With a 60 kW range, Aply(2) is expected to land between 285 and 290 kW.
        random.Aply(2);
        Assert.InRange(setup.EngineData.EngineMaxPowerKw, 285f, 290f);

        Assert.Same(box, cc.Body);
        Assert.False(cc.IsInside);
        // A trigger stay sets the overlap flag, and the next frame clears it again.
        Host.Send(car, "OnTriggerStay", Add<BoxCollider>("Other"));
        Assert.True(cc.IsInside);
        Host.Frame();
        Assert.False(cc.IsInside);
    }
}
