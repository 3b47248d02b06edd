/*
 * Tests the create-user flow, the top bar and the settings window. Each test builds a scene from
 * components, ends the scene, steps frames, calls the managers' public methods and then reloads
 * user or config data to show the change was saved, not only held in memory. NewPanel and IsDown
 * are shared helpers that GarageTests also uses: a panel is an Animator plus a Panel on one
 * object, and it counts as down when its first animator layer is in the PanelDown state.
 * CreateUserScene adds four extra bodies to the content before the manager wakes, because the
 * manager dresses its car renderers from them at start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Create user, top bar, settings window.</summary>
public class CreateUserTests : GameTest
{
    /// <summary>A panel as the scenes hold one: an Animator and Panel.</summary>
    internal static Panel NewPanel(string name)
    {
        // The Panel goes on the Animator's own object, so IsDown's GetComponent<Animator> finds
        // the animator that drives this panel.
        Panel p = Add<Animator>(name).gameObject.AddComponent<Panel>();
        return p;
    }

    /// <summary>
    /// Only layer 0 is read and the state name must match exactly, so any other state counts as not
    /// down.
    /// </summary>
    internal static bool IsDown(Component c) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PanelDown"); }

    /// <summary>
    /// FB.Reset runs before every test because the Facebook test sets FB's host fields, and those
    /// would otherwise carry into later tests.
    /// </summary>
    public CreateUserTests() { FB.Reset(); }

    /// <summary>The create-user scene, started.</summary>
    static CreateUserManager CreateUserScene()
    {
        // Each extra id is split on '-': "tcpm-ford-2" gives carType FORD from the upper-cased
        // second part and pilotNumber "2" from the third. Each body gets its own 2x2 texture, so
        // the tests can check by reference which body a renderer shows.
        GameSetup setup = Content.Register();
        // The four bodies the create-user scene dresses at start.
        setup.skins = setup.skins.Concat(new[] { "tcpm-dodge-5", "tcpm-ford-2", "tcpm-torino-6", "tcpm-chevrolet-14" }.Select(id => new Skin {
            id = id, carType = (CarType)System.Enum.Parse(typeof(CarType), id.Split('-')[1].ToUpper()), category = CategoryType.TC_PISTA_MOURAS,
            pilotNumber = id.Split('-')[2], pilotName = "Estrella", texture = new Texture2D(2, 2), enable = true })).ToArray();
        CreateUserManager m = Add<CreateUserManager>("CreateUser");
        m.panel1 = NewPanel("Panel1");
        m.panel2 = NewPanel("Panel2");
        m.panel3BottomBarCenterText = Add<Text>("CenterText").gameObject;
        m.scrollRect = Add<ScrollRect>("Scroll");
        // One array of four renderers fills all four renderer slots and is indexed by
        // (int)CarType, as the carsBodies assertions below show.
        m.carsBodies = m.carsGlasses = m.carsBodiesReflect = m.carsGlassesReflect = Enumerable.Range(0, 4).Select(i => (Renderer)Add<MeshRenderer>("Car" + i)).ToArray();
        m.carsCamera = new GameObject("Camera");
        // EndScene wakes the objects only after all of them are built, and the one Frame lets the
        // start step dress the bodies before any assertion runs.
        Host.EndScene();
        Host.Frame();
        return m;
    }

    [Fact]
    public void CreateUser_DressesPicksMovesCameraAndSavesTheLicence()
    {
        CreateUserManager m = CreateUserScene();
        Text bottom = m.panel3BottomBarCenterText.GetComponent<Text>();

        // After start, panel1 is down, DODGE and TORINO show the extra tcpm bodies, and the bottom
        // text shows the CHEVROLET body as make - number - pilot name.
        Assert.True(IsDown(m.panel1));
        Assert.Same(Skin.FindSkin("tcpm-dodge-5").texture, m.carsBodies[(int)CarType.DODGE].material.mainTexture);
        Assert.Same(Skin.FindSkin("tcpm-torino-6").texture, m.carsBodies[(int)CarType.TORINO].material.mainTexture);
        Assert.Equal("CHEVROLET - 14 - Estrella", bottom.text);

        // Guest data, a body picked by its toggle in the list.
        m.SetDataGuest();
        // SetDataGuest moves on by lowering panel2 and raising panel1.
        Assert.True(IsDown(m.panel2));
        Assert.False(IsDown(m.panel1));
        // The toggles are named by skin id. SetScrollRectImage makes the list the scroll content
        // and picks the body whose toggle is on, here tc-torino-4.
        RectTransform list = Add<RectTransform>("List");
        Add<Toggle>("tc-dodge-2", list);
        Add<Toggle>("tc-torino-4", list).isOn = true;
        m.SetScrollRectImage(list.gameObject);
        Assert.Same(list, m.scrollRect.content);
        Assert.Equal("TORINO - 4 - Piloto TORINO 4", bottom.text);
        // CrearLicencia saves the user and requests the "3 Menu" scene.
        m.CrearLicencia();
        Assert.Equal("3 Menu", Host.RequestedScene);
        StorageManager.LoadUserData();
        User p = GameManager.Player;
        // A guest gets id -1, the guest name, 30000 credits, 3 gold, the picked body and 150 level
        // entries. The picked body is also the only entry in Consumible6.
        Assert.Equal(new object[] { -1, "Invitado", 30000, 3, "tc-torino-4", 150 },
            new object[] { p.Id, p.Name, p.Credits, p.Gold, p.ChasisId, p.LevelsInfo.Length });
        Assert.Equal(new[] { "tc-torino-4" }, p.Consumible6);
        // Creating the licence also writes the config, with 6 opponents.
        StorageManager.LoadConfigData();
        Assert.Equal(6, GameManager.Configuration.Opponents);

        // Typed data, a body picked by a click; the camera runs to the make's place in one second.
        m.SetDataText("Ana", "Gomez", "ana@example.com");
        // The click only names the body. ToggleFord sends the camera toward x -20: after 0.5 s x
        // is somewhere between -12 and -8, and after 1.1 s it sits exactly on -20.
        m.SelectCar(new GameObject("tc-ford-3"));
        m.ChangeCamera(new GameObject("ToggleFord"));
        Host.Run(0.5f);
        Assert.InRange(m.carsCamera.transform.localPosition.x, -12f, -8f);
        Host.Run(0.6f);
        Assert.Equal(-20f, m.carsCamera.transform.localPosition.x);
        Assert.Equal("FORD - 3 - Piloto FORD 3", bottom.text);
        m.CrearLicencia();
        StorageManager.LoadUserData();
        // The second licence replaces the first, so the reloaded user holds the typed data and the
        // clicked body.
        Assert.Equal(new[] { "Ana", "Gomez", "ana@example.com", "tc-ford-3" }, new[] { p.Name, p.SurName, p.Email, p.ChasisId });
    }

    [Fact]
    public void CreateUser_FacebookSignUpTakesNamesMailAndPicture()
    {
        CreateUserManager m = CreateUserScene();
        // With no host user id set, SetDataFacebook leaves panel1 down and does not move on.
        m.SetDataFacebook();
        Assert.True(IsDown(m.panel1));

        FB.HostUserId = "fb7";
        FB.HostFirstName = "Ana"; FB.HostLastName = "Gomez"; FB.HostEmail = "ana@example.com";
        // A 2x2 picture filled red lets the saved picture be checked through a single pixel after
        // the reload.
        FB.HostPictures["fb7"] = new Texture2D(2, 2);
        FB.HostPictures["fb7"].SetPixels(Enumerable.Repeat(Color.red, 4).ToArray());
        m.SetDataFacebook();
        Assert.True(IsDown(m.panel2));
        m.CrearLicencia();
        StorageManager.LoadUserData();
        User p = GameManager.Player;
        Assert.Equal(new[] { "Ana", "Gomez", "ana@example.com", "fb7" }, new[] { p.Name, p.SurName, p.Email, p.FacebookId });
        Assert.Equal(Color.red, p.Picture.GetPixel(1, 1));
    }

    [Fact]
    public void TopBar_ShowsTheProfileRunsCountersAndSwitchesPanels()
    {
        // The category TC_MOURAS shows as "TCM" in the category label.
        Content.NewPlayer(category: CategoryType.TC_MOURAS);
        TopBar bar = Add<TopBar>("TopBar");
        Text[] labels = Enumerable.Range(0, 4).Select(i => Add<Text>("Label" + i, bar)).ToArray();
        bar.labelName = labels[0]; bar.labelCategory = labels[1]; bar.labelCredits = labels[2]; bar.labelGold = labels[3];
        Panel a = NewPanel("PanelA"), b = NewPanel("PanelB");
        bar.panels = new[] { a.gameObject, b.gameObject };
        Host.EndScene();
        Host.Frame();
        Assert.Equal(new[] { "Juan Perez", "TCM", "30000", "3" }, labels.Select(l => l.text));

        // The counters move gradually rather than jumping. After 1 s the credits label is strictly
        // between the old 30000 and the new 31000, and after 2.1 s in all both labels show the new
        // values.
        GameManager.Player.Credits = 31000;
        GameManager.Player.Gold = 5;
        Host.Run(1f);
        Assert.InRange(int.Parse(bar.labelCredits.text), 30001, 30999);
        Host.Run(1.1f);
        Assert.Equal(new[] { "31000", "5" }, new[] { bar.labelCredits.text, bar.labelGold.text });

        // PlayPanel raises the lowered panel a and lowers b. Calling it again with the active
        // panel leaves no panel active.
        a.Down();
        bar.PlayPanel(b.gameObject);
        Assert.False(IsDown(a));
        Assert.Same(b.gameObject, bar.GetActivePanel());
        bar.PlayPanel(b.gameObject);
        Assert.Null(bar.GetActivePanel());
    }

    [Fact]
    public void ConfigWindow_ShowsSavedValuesWithoutSavingAndSavesEachChange()
    {
        Content.NewPlayer();
        // This value is set in memory only, so the window must show it at start without writing
        // the config.
        GameManager.Configuration.Opponents = 9;
        ConfigWindow w = Add<ConfigWindow>("Config");
        Toggle[] pairs = Enumerable.Range(0, 10).Select(i => Add<Toggle>("Toggle" + i, w)).ToArray();
        // The listeners are attached before EndScene, so setting the saved values at start fires
        // ChangeValue. The ES2.Exists check below shows that start still writes no config file.
        foreach (Toggle t in pairs) t.onValueChanged.AddPersistentListener(w.ChangeValue);
        w.musicToggle1 = pairs[0]; w.musicToggle2 = pairs[1]; w.radioToggle1 = pairs[2]; w.radioToggle2 = pairs[3];
        w.automaticBrakeToggle1 = pairs[4]; w.automaticBrakeToggle2 = pairs[5]; w.automaticThrottleToggle1 = pairs[6];
        w.automaticThrottleToggle2 = pairs[7]; w.accelerometerToggle1 = pairs[8]; w.accelerometerToggle2 = pairs[9];
        Toggle[] opponents = Enumerable.Range(0, 3).Select(i => Add<Toggle>("Opponents" + i, w)).ToArray();
        foreach (Toggle t in opponents) t.onValueChanged.AddPersistentListener(w.OnOpponetsChangeValue, t);
        w.opponentsToggle1 = opponents[0]; w.opponentsToggle2 = opponents[1]; w.opponentsToggle3 = opponents[2];
        w.sensibilitySlider = Add<Slider>("Sensibility", w);
        w.sensibilitySlider.maxValue = 5;
        w.sensibilitySlider.onValueChanged.AddPersistentListener(w.ChangeValue);
        Host.EndScene();
        Host.Frame();

        // Each setting is a pair of toggles, with the first meaning on: music on, radio on,
        // automatic brake off, automatic throttle off, accelerometer on.
        Assert.Equal(new[] { true, false, true, false, false, true, false, true, true, false }, pairs.Select(t => t.isOn));
        // The stored 9 opponents selects the middle toggle.
        Assert.Equal(new[] { false, true, false }, opponents.Select(t => t.isOn));
        Assert.Equal(0.5f, w.sensibilitySlider.value);
        Assert.False(ES2.Exists("QUATELIN/ConfigData"));

        // Each change saves at once: reloading after one toggle already shows music off.
        pairs[0].isOn = false;
        StorageManager.LoadConfigData();
        Assert.False(GameManager.Configuration.Music);
        pairs[4].isOn = true;
        w.sensibilitySlider.value = 2.5f;
        // Switching from the middle opponents toggle to the third saves 12, and the first toggle
        // saves 6, so the three toggles stand for 6, 9 and 12.
        opponents[1].isOn = false;
        opponents[2].isOn = true;
        StorageManager.LoadConfigData();
        Config c = GameManager.Configuration;
        Assert.Equal(new object[] { false, true, 2.5f, 12 }, new object[] { c.Music, c.AutoBrake, c.Sensibility, c.Opponents });
        opponents[0].isOn = true;
        StorageManager.LoadConfigData();
        Assert.Equal(6, GameManager.Configuration.Opponents);
    }
}
