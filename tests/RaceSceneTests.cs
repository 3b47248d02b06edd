/*
 * Builds the "4 Race" scene by hand and checks how it starts. The checks cover ConfigRace filling
 * the grid, the race manager taking over the track after a delay, the HUD countdown and readouts,
 * the racing-line mesh, and the pre-race panel that PlayerPrefs selects. RaceTest's constructor
 * clears the public static fields of HudManager and the InputManager types. BuildRace then
 * registers content, saves a player and adds the track, spawn points, manager, HUD, racing line
 * and camera, all before Host.EndScene. Tests advance time with Host.Run, Host.RunUntil and
 * Host.Frame and read the results through the protected fields and Player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RacingGameKit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The "4 Race" scene as it loads: the track, the race manager with ConfigRace, the HUD, the
/// racing line and the camera. The race scripts' static state is cleared first.</summary>
public abstract class RaceTest : GameTest
{
    /// <summary>Child order of the waypoints "01".."08", which lie on a circle of radius 10.</summary>
    protected static readonly int[] Order = { 3, 1, 8, 2, 7, 5, 4, 6 };
    /// <summary>
    /// All of these are filled by BuildRace, and the tests read them after the scene has run.
    /// </summary>
    protected Race_Manager manager;
    protected WayPointManager waypoints;
    protected SpawnPointManager spawns, temporal;
    protected HudManager hud;
    protected RacingRadioManager radio;
    protected GameObject radioItem;
    protected Race_Camera raceCamera;

    protected RaceTest()
    {
        // Value-type statics get their default, such as 0, false or a zeroed struct, from
        // Activator.CreateInstance, and reference types get null, so no earlier test's values
        // remain.
        foreach (Type t in new[] { typeof(HudManager), typeof(InputManager.Configuration), typeof(InputManager.Input) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
    }

    protected static Vector3 Point(int number)
    {
        // Waypoint n lies at an angle of n × 45°: Point(2) is (0, 0, 10) and Point(8) is (10, 0,
        // 0), the same place as Point(0).
        double a = number * Math.PI / 4;
        return new Vector3(10 * (float)Math.Cos(a), 0, 10 * (float)Math.Sin(a));
    }

    /// <summary>A component whose UI and GameObject fields hold new child objects, as the scene wires them.</summary>
    protected static T Wired<T>(string name, bool active = true) where T : MonoBehaviour
    {
        GameObject g = new GameObject(name);
        // The active state is set before the component is added, so a panel built inactive never
        // runs while active.
        g.SetActive(active);
        T c = g.AddComponent<T>();
        // Only public instance fields of type GameObject or of a UnityEngine.UI type are filled,
        // each with a child named after the field; for UI types the component is added to that
        // child.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(GameObject) || f.FieldType.Namespace == "UnityEngine.UI")
            {
                GameObject child = new GameObject(f.Name);
                child.transform.SetParent(g.transform, false);
                f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)child : child.AddComponent(f.FieldType));
            }
        return c;
    }

    /// <summary>Content with only Chevrolet bodies enabled and a saved player driving Chevrolet 5 of the
    /// category the profile loads with; then the scene's objects (not yet awake).</summary>
    protected void BuildRace()
    {
        // The &= keeps a skin enabled only if it was enabled already and belongs to the make the
        // player is given below.
        foreach (Skin s in Content.Register().skins) s.enable &= s.carType == CarType.CHEVROLET;
        Content.NewPlayer();
        GameManager.SaveUser();
        StorageManager.LoadUserData();
        // The body change is saved after the reload, so the stored profile that the scene loads
        // holds body 5 of the player's category.
        GameManager.Player.ChasisId = Content.SkinId(GameManager.Player.CategoryType, CarType.CHEVROLET, 5);
        GameManager.SaveUser();

        Transform track = Add<Transform>("Track");
        waypoints = Add<WayPointManager>("Waypoints", track);
        // Waypoints are added in the shuffled Order but named "01" to "08", so any later order by
        // number must come from the names or the positions.
        foreach (int n in Order)
        {
            WayPointItem w = Add<WayPointItem>(n.ToString("00"), waypoints);
            w.transform.position = Point(n);
            // Waypoint 06 gets 155, 07 gets 330 and the rest 230; the grid test expects each
            // SoftBrakeSpeed to end up at HardBrakeSpeed minus 30.
            w.HardBrakeSpeed = n == 6 ? 155 : n == 7 ? 330 : 230;
        }
        Add<StartPointItem>("Start", track);
        spawns = Add<SpawnPointManager>("SpawnPoints", track);
        // Twelve spawn points in a line at z = 0, -5, …, -55.
        for (int i = 0; i < 12; i++) Add<Transform>("Spawn" + i, spawns).position = new Vector3(0, 0, -5 * i);
        // A second spawn manager; the grid test expects it to stay under the track while the other
        // track pieces are detached.
        temporal = Add<SpawnPointManager>("TemporalSpawnPoints", track);

        manager = Add<Race_Manager>("_RaceManager");
        ConfigRace config = manager.gameObject.AddComponent<ConfigRace>();
        hud = Wired<HudManager>("Hud");
        // The HUD sits under an Animator whose state the HUD test checks for "FadeIn".
        hud.transform.SetParent(Add<Animator>("HudCanvas").transform, false);
        hud.gameObject.AddComponent<CanvasGroup>();
        hud.raceManager = manager;
        // The sprites are named so that the HUD test can count lit lights by sprite name.
        hud.spriteSemaphoreOn = new Sprite { name = "on" };
        hud.spriteSemaphoreOff = new Sprite { name = "off" };
        // The three lights and the wrong-way image start fully transparent, and the HUD test reads
        // their alpha to tell whether they are shown.
        foreach (Image light in new[] { hud.imageSemaphore1, hud.imageSemaphore2, hud.imageSemaphore3, hud.imageWrongWay })
            light.color = new Color(1, 1, 1, 0);
        radio = Add<RacingRadioManager>("RacingRadio");
        radio.gameObject.AddComponent<RacingGameKit.Helpers.SplineInterpolator>();
        radio.gameObject.AddComponent<MeshFilter>();
        radio.gameObject.AddComponent<MeshRenderer>();
        radio.resolution = 18;
        radio.speedFrom = 130;
        // The item is also kept in radioItem so the racing-line test can check that it was
        // destroyed; a destroyed Unity object compares equal to null.
        radio.racingRadioItem = radioItem = RadioItem();
        config.racingRadioManager = radio;
        raceCamera = Add<Race_Camera>("RaceCamera");
    }

    protected static GameObject RadioItem()
    {
        MeshFilter item = Add<MeshFilter>("RadioItem");
        // A mesh of two vertices, one at the origin and one straight up.
        item.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up } };
        return item.gameObject;
    }

    /// <summary>
    /// The player car is looked up from the manager on every read, so this property only works once
    /// the manager has a player car.
    /// </summary>
    protected Racer_Register Player { get { return manager.GetplayerCar().GetComponent<Racer_Register>(); } }
}

public class RaceSceneTests : RaceTest
{
    T Panel<T>(string level) where T : MonoBehaviour
    {
        // A null level leaves any stored "Level" as it is.
        if (level != null) PlayerPrefs.SetString("Level", level);
        T panel = Wired<T>(typeof(T).Name, false);
        GoToRaceManager go = Wired<GoToRaceManager>("GoToRace");
        // The field name is "p" plus the type name minus its first letter: PanelChallengeIn gives
        // "panelChallengeIn", the field that receives the panel.
        typeof(GoToRaceManager).GetField("p" + typeof(T).Name.Substring(1)).SetValue(go, panel.gameObject);
        GameObject[] panels = { go.panelClasificationIn, go.panelChallengeIn, go.panelEventIn };
        // All three panels start inactive, and after 0.04 seconds exactly the one passed in must
        // be active.
        foreach (GameObject p in panels) p.SetActive(false);
        Host.EndScene();
        Host.Run(0.04f);
        Assert.Equal(panels.Select(p => p == panel.gameObject), panels.Select(p => p.activeSelf));
        return panel;
    }

    [Fact]
    public void IntroPanelOfTheChosenRaceShowsItAndChargesTheEventInTheRaceScene()
    {
        Content.Register();
        User player = Content.NewPlayer();
        // The record for level 8 is stored at index 7, and its 83.456 seconds appear as
        // "01:23.456".
        player.LevelsInfo[7] = new LevelInfo(8, false, 0, 83.456f, "Ana");
        GameManager.EventsMultiplayers = new List<EventMultiplayer> {
            new EventMultiplayer(9, "1000", "e.png", true, false, 1, StageType.JUNIN, CircuitType.JUNIN__1, 2, 500, true) };
        GameManager.SaveUser();

        // No level stored yet, as on the first launch: the panel opens without filling in.
        Assert.Equal("", Panel<PanelChallengeIn>(null).text1DetallePanelLeft.text);

        // Desafio -1 with Level "8" fills the classification panel, and Desafio 3 the challenge
        // panel.
        PlayerPrefs.SetInt("Desafio", -1);
        PanelClasificationIn level = Panel<PanelClasificationIn>("8");
        Assert.Equal("RECORD MUNDIAL: 01:23.456", level.textRecordMundial.text);
        Assert.Equal("PILOTO: Ana", level.textRecordMundialNombre.text);
        Assert.Equal("RECORD PERSONAL: *.**.***", level.textRecordPersonal.text);
        Assert.Equal(new[] { "VUELTAS SERIE: 3", "VUELTAS FINAL: 5", "NEUQUEN", "8", "- TURISMO CARRETERA", "- COMODORO 1", "- NO SALIR ULTIMO", "- $8000" },
            new[] { level.textVueltasSerie, level.textVueltasFinal, level.textStagePanelLeft, level.textnumberPanelLeft, level.textCategoryPanelLeft,
                level.textCircuitPanelLeft, level.textObjectivePanelLeft, level.textRewardPanelLeft }.Select(t => t.text));
        Assert.Equal("circuit8", level.circuitImage.sprite.name);

        PlayerPrefs.SetInt("Desafio", 3);
        PanelChallengeIn challenge = Panel<PanelChallengeIn>("8");
        Assert.Equal(new[] { "- COMODORO 1", "- PILOTO FORD 3", "- $2.000", "DESAFIO", "3" },
            new[] { challenge.text1DetallePanelLeft, challenge.text2DetallePanelLeft, challenge.text4DetallePanelLeft,
                challenge.textTituloTrianguloPanelLeft, challenge.textnumberPanelLeft }.Select(t => t.text));

        // Desafio -2 with Level "0" opens the panel for event 0 in both scenes. Only "4 Race"
        // charges the entry, taking 2 gold (3 to 1) and 500 credits (30000 to 29500) as listed in
        // the event.
        PlayerPrefs.SetInt("Desafio", -2);
        foreach (string scene in new[] { "3 Menu", "4 Race" })
        {
            Host.LoadScene(scene);
            Host.BeginScene();
            PanelEventIn ev = Panel<PanelEventIn>("0");
            Assert.Equal(new[] { "EVENTO 9", "- JUNIN 1", "- 2 TUERCAS - 500 TC$", "- REGISTRAR EL MEJOR TIEMPO", "- NINGUNO" },
                new[] { ev.textTituloRight, ev.text1DetallePanelLeft, ev.text2DetallePanelLeft, ev.text3DetallePanelLeft, ev.text4DetallePanelLeft }.Select(t => t.text));
            StorageManager.LoadUserData();
            Assert.Equal(scene == "4 Race" ? new[] { 1, 29500 } : new[] { 3, 30000 }, new[] { GameManager.Player.Gold, GameManager.Player.Credits });
        }
    }

    [Fact]
    public void ConfigRaceFillsTheGridAndStartsTheRaceTwoSecondsLater()
    {
        BuildRace();
        Config c = GameManager.Configuration;
        // These in-memory changes are not what LoadConfigData returns afterwards: every changed
        // field reads back the other way, with 12 opponents.
        c.Accelerometer = c.Radio = c.Music = false;
        c.AutoBrake = c.AutomaticThrottle = true;
        Host.EndScene();

        StorageManager.LoadConfigData();
        c = GameManager.Configuration;
        Assert.Equal(new object[] { true, false, false, false, true, 12 }, new object[] { c.Accelerometer, c.AutoBrake, c.AutomaticThrottle, c.Music, c.Radio, c.Opponents });
        CategoryType category = GameManager.Player.CategoryType;
        // Twelve racers are placed: the player last at 12, and the other eleven with bodies 1 to
        // 12 except 5, in positions 1 to 11.
        Assert.Equal(12, manager.racers.Count);
        Racer player = manager.racers.Single(r => r.IsPlayer);
        Assert.Equal(Content.SkinId(category, CarType.CHEVROLET, 5), player.Skin.id);
        Assert.Equal(12, player.Position);
        Assert.Equal(Enumerable.Range(1, 12).Where(n => n != 5).Select(n => Content.SkinId(category, CarType.CHEVROLET, n)).OrderBy(s => s),
            manager.racers.Where(r => !r.IsPlayer).Select(r => r.Skin.id).OrderBy(s => s));
        Assert.Equal(Enumerable.Range(1, 11), manager.racers.Where(r => !r.IsPlayer).Select(r => r.Position));

        // At 1.9 seconds the manager has no waypoints yet; by 2.1 seconds it has taken the track
        // pieces and they are detached from the track.
        Host.Run(1.9f);
        Assert.Null(manager.Waypoints);
        Assert.NotNull(waypoints.transform.parent);
        Host.Run(0.2f);
        Assert.Equal(new[] { waypoints.gameObject, FindObjectOf<StartPointItem>(), FindObjectOf<StartPointItem>(), spawns.gameObject },
            new[] { manager.Waypoints, manager.StartPoint, manager.FinishPoint, manager.SpawnPoints });
        Assert.All(new Component[] { waypoints, spawns, FindObjectOf<StartPointItem>().transform }, t => Assert.Null(t.transform.parent));
        Assert.NotNull(temporal.transform.parent);
        Assert.All(waypoints.GetComponentsInChildren<WayPointItem>(), w => Assert.Equal(w.HardBrakeSpeed - 30, w.SoftBrakeSpeed));
        // After the takeover the race has 20 laps, 12 registered racers and a countdown at 5, and
        // the line mesh has 32 vertices, 2 for each of 16 markers.
        Assert.Equal(20, manager.RaceLaps);
        Assert.Equal(12, manager.RegisteredRacers.Count);
        Assert.Equal(5, manager.CurrentCount);
        Assert.Equal(32, radio.GetComponent<MeshFilter>().mesh.vertexCount);
        Host.RunUntil(() => manager.IsRaceStarted, 5.1f);
        Assert.True(manager.IsRaceStarted);
    }

    /// <summary>
    /// If no object of type T exists, FindObjectOfType returns null and reading gameObject throws.
    /// </summary>
    static GameObject FindObjectOf<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>().gameObject; }

    [Fact]
    public void HudLightsTheCountdownAndFollowsThePlayer()
    {
        // The "fadeIn" trigger is mapped to the "FadeIn" state, which the assert below reads from
        // the HUD canvas Animator.
        Host.AnimatorTriggers["fadeIn"] = "FadeIn";
        BuildRace();
        Host.EndScene();
        Host.Run(2.1f);
        Assert.Equal(0, hud.GetComponent<CanvasGroup>().alpha);
        Assert.True(hud.transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FadeIn"));
        Image[] lights = { hud.imageSemaphore1, hud.imageSemaphore2, hud.imageSemaphore3 };
        // Counts 1 to 4 show the lights. The lit count is 4 - max(count, 1) below 4, so 3 gives 1,
        // 2 gives 2, and 1 and 0 give 3; counts 4 and 5 light none.
        for (int count = 5; count >= 0; count--)
        {
            Assert.True(Host.RunUntil(() => manager.CurrentCount == count, 1.1f));
            Host.Frame();
            Assert.All(lights, l => Assert.Equal(count >= 1 && count <= 4, l.color.a > 0));
            Assert.Equal(count >= 4 ? 0 : 4 - Math.Max(count, 1), lights.Count(l => l.sprite.name == "on"));
        }

        Racer_Register player = Player;
        var engine = player.GetComponent<RacingGameKit.RGKCar.RGKCar_Engine>();
        // 5500 RPM points the needle at 180°, checked to 2 decimals.
        engine.RPM = 5500;
        manager.RaceActiveLap = 2;
        player.RacerDetail.RacerStanding = 3;
        Host.Frame();
        Assert.Equal(180, hud.imageNeedle.transform.eulerAngles.z, 2);
        // The gear shows "N" before any gear is set. Lap reads RaceActiveLap over RaceLaps (2/20),
        // position reads standing over racers (3/12), and best time stays empty.
        Assert.Equal(new[] { "N", "2/20", "3/12", "", HudManager.FormatTime(manager.CurrentTime) },
            new[] { hud.textGear, hud.textLap, hud.textPosition, hud.textBestTime, hud.textTime }.Select(t => t.text));
        Assert.Matches(@"^00:0\d\.\d{3}$", hud.textTime.text);
        Assert.False(hud.invalidLap.activeSelf);

        // Gear 0 shows "R", and a best time of 83.456 is formatted "01:23.456".
        engine.CurrentGear = 0;
        player.RacerDetail.RacerBestTime = 83.456f;
        player.RacerDetail.RacerWrongWay = player.invalidLap = true;
        Host.Frame();
        Assert.Equal(new[] { "R", "01:23.456" }, new[] { hud.textGear.text, hud.textBestTime.text });
        Assert.True(hud.imageWrongWay.color.a > 0);
        Assert.True(hud.invalidLap.activeSelf);
        player.RacerDetail.RacerWrongWay = player.invalidLap = false;
        Host.Frame();
        Assert.Equal(0, hud.imageWrongWay.color.a);
        Assert.False(hud.invalidLap.activeSelf);
        Assert.Equal("01:23.456", HudManager.FormatTime(83.456f));
    }

    [Fact]
    public void RacingLineFollowsTheWaypointsAndShowsTheSpeedAhead()
    {
        BuildRace();
        Host.EndScene();
        Host.Run(2.1f);
        // Building the line leaves no children and destroys the item it was given.
        Assert.Equal(0, radio.transform.childCount);
        Assert.True(radioItem == null);
        Vector3[] v = radio.GetComponent<MeshFilter>().mesh.vertices;
        // Sixteen markers, two for each of the eight waypoints, with two vertices per marker.
        Assert.Equal(2 * 16, v.Length);
        for (int marker = 0; marker < 16; marker++)
        {
            Assert.True(Vector3.Distance(v[2 * marker + 1] - v[2 * marker], new Vector3(0, 0, 2)) < 0.01f);
            // Even markers lie on waypoints 1 to 8 in numeric order despite the shuffled child
            // order: marker 0 is at Point(1) and marker 14 at Point(8).
            if (marker % 2 == 0) Assert.True(Vector3.Distance(Point(marker / 2 + 1), v[2 * marker]) < 0.05f, "marker " + marker);
        }
        // Vertex 30 belongs to marker 15, which lies near the midpoint between waypoint 8 and
        // waypoint 1.
        Assert.True(Vector3.Distance(v[30], (Point(8) + Point(1)) / 2) < 1.5f);

        Material strip = radio.GetComponent<MeshRenderer>().material;
        // Index 1 colours the strip with colorFrom and index 2 with colorTo.
        Player.CurrentDistancePointIndex = 1;
        Host.Frame();
        Assert.Equal(radio.colorFrom, strip.color);
        Player.CurrentDistancePointIndex = 2;
        Host.Frame();
        Assert.Equal(radio.colorTo, strip.color);

        // With Radio off, SetRacingRadio leaves the new line empty, with no children and no
        // vertices.
        GameManager.Configuration.Radio = false;
        RacingRadioManager off = Add<MeshFilter>("Off").gameObject.AddComponent<RacingRadioManager>();
        off.gameObject.AddComponent<RacingGameKit.Helpers.SplineInterpolator>();
        off.racingRadioItem = RadioItem();
        off.SetRacingRadio(manager.Waypoints);
        Host.Frame();
        Assert.Equal(0, off.transform.childCount);
        Assert.Equal(0, off.GetComponent<MeshFilter>().mesh.vertexCount);
    }
}
