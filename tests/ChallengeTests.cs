/*
 * Builds the challenge screen from scratch for each test. Content fills GameManager with levels,
 * skins and challenges, and Scene wires a ChallengeManager, its result table and a
 * ChangeRacerManager to each other, adding the menu when asked. With the menu, events and friends'
 * times come from a local Server; without it, they come straight from GameManager.FacebookFriends.
 * Table rows are named by their zero-based rank and read back through Rows, which joins the name
 * and time labels of each active row. SignIn sets up the FB user and friends that the menu and the
 * invites use.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The challenge screen, the rival picker and the menu's loading of events and friends' times.
public class ChallengeTests : GameTest
{
    ChallengeManager challenge;
    ChangeRacerManager picker;
    Transform table;

    public ChallengeTests() { FB.Reset(); }

    /// <summary>
    /// The server gets the WebServiceManager app setting and a package folder; the picture test
    /// passes saveFolder so that the PNG it writes there is fetched under server.Prefix +
    /// "packages/".
    /// </summary>
    internal static Server StartServer(string packageFolder = null) { return new Server(ConfigurationSettings.AppSettings["WebServiceManager"], packageFolder).Start(); }

    /// <summary>
    /// Each text becomes a Text child named after it, and the row is returned inactive; Rows and
    /// the picker listing read only active children, so the template itself never shows among the
    /// results.
    /// </summary>
    static GameObject Row(string name, Transform parent, params string[] texts)
    {
        var row = new GameObject(name, typeof(RectTransform));
        // With worldPositionStays false, the row keeps its local values as created instead of
        // having them recomputed against the parent.
        row.transform.SetParent(parent, false);
        foreach (string t in texts) Add<Text>(t, row.transform);
        row.SetActive(false);
        return row;
    }

    /// <summary>
    /// Scene(true) adds a MenuManager before the challenge objects; in the last two tests that is
    /// what fills GameManager's events and friends. Host.EndScene and one Host.Frame run before any
    /// test step.
    /// </summary>
    void Scene(bool menu = false)
    {
        Content.Register();
        Content.NewPlayer();
        if (menu) Add<MenuManager>("MenuManager");
        challenge = Add<ChallengeManager>("Desafio");
        challenge.circuitText = Add<Text>("Circuito", challenge);
        challenge.circuitImage = Add<Image>("Imagen", challenge);
        challenge.contrincanteText = Add<Text>("Contrincante", challenge);
        table = Add<RectTransform>("Tabla", challenge);
        challenge.ejemplo = Row("Ejemplo", table, "LabelNombre", "LabelTime");
        // The picture sits at Image/Foto in each row, which is why the asserts reach it through
        // FindChild("Image").GetChild(0).
        Add<RawImage>("Foto", Add<Transform>("Image", challenge.ejemplo.transform));
        picker = Add<ChangeRacerManager>("CambiarPiloto");
        challenge.changeRacerManager = picker;
        picker.challengeManager = challenge;
        // There is one toggle per enum value, in enum order, so marcaToggles[(int)CarType.FORD] is
        // FORD's toggle.
        picker.marcaToggles = Content.Makes.Select(m => Add<Toggle>(m.ToString(), picker)).ToArray();
        picker.categoriaToggles = Content.Categories.Select(c => Add<Toggle>(c.ToString(), picker)).ToArray();
        picker.container = Add<RectTransform>("Container", picker).gameObject;
        // The picker's template row holds a Toggle, and its first child Fondo carries the
        // PilotName text; the picker test reads r.GetChild(0).FindChild("PilotName").
        picker.toggleDemo = Row("Demo", picker.container.transform);
        picker.toggleDemo.AddComponent<Toggle>();
        Row("Fondo", picker.toggleDemo.transform, "PilotName").SetActive(true);
        Host.EndScene();
        Host.Frame();
    }

    string[] Rows()
    {
        // Each active row gives its name text, a space, then its time text. For example, Beto's 65
        // seconds ranked first reads "1°\nBeto " + FormatTime(65).
        return Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i)).Where(r => r.gameObject.activeSelf)
            .Select(r => r.FindChild("LabelNombre").GetComponent<Text>().text + " " + r.FindChild("LabelTime").GetComponent<Text>().text).ToArray();
    }

    static void SignIn(params string[] friends)
    {
        // The signed-in user is "yo", and each friend id f is listed with the name "Amigo f", so
        // f1 shows as "Amigo f1".
        FB.HostUserId = "yo";
        foreach (string f in friends) FB.HostFriends.Add((f, "Amigo " + f));
        FB.Login();
    }

    [Fact]
    public void ChallengeShowsCircuitRivalRankedFriendsAndInvites()
    {
        Scene();
        var ana = new FacebookFriend("f1", "Ana");
        // Times are (challenge id, seconds). On challenge 2, Ana has 70.5 and Beto has both 80 and
        // 65. Every time gets its own row, so Beto appears twice, first and third.
        ana.Times.Add(new FacebookFriend.FriendTime(2, 70.5f));
        ana.Times.Add(new FacebookFriend.FriendTime(3, 50));
        var beto = new FacebookFriend("f2", "Beto");
        beto.Times.Add(new FacebookFriend.FriendTime(2, 80));
        beto.Times.Add(new FacebookFriend.FriendTime(2, 65));
        GameManager.FacebookFriends = new List<FacebookFriend> { ana, beto };
        // Only Beto has a stored picture, so only row "0", his first place, gets a texture and
        // Ana's row "1" stays null.
        StorageManager.SaveFriendPicture("f2", new Texture2D(2, 2));

        challenge.ConfigureDesafioFacebook("2");
        Assert.Equal("BALCARCE CON CHICANA", challenge.circuitText.text);
        // Challenge 2 uses circuit 2 in Content, so its sprite is CircuitSprites[2]. Its rival is
        // the default racer tc-ford-2, named "Piloto FORD 2".
        Assert.Same(GameManager.CircuitSprites[2], challenge.circuitImage.sprite);
        Assert.Equal("Piloto FORD 2", challenge.contrincanteText.text);
        Assert.Equal(new[] { "1°\nBeto " + HudManager.FormatTime(65), "2°\nAna " + HudManager.FormatTime(70.5f), "3°\nBeto " + HudManager.FormatTime(80) }, Rows());
        Assert.NotNull(table.FindChild("0").FindChild("Image").GetChild(0).GetComponent<RawImage>().texture);
        Assert.Null(table.FindChild("1").FindChild("Image").GetChild(0).GetComponent<RawImage>().texture);
        Host.Frame();
        // Challenge 3 has a single time, Ana's 50, so the table must shrink to one row.
        challenge.ConfigureDesafioFacebook("3");
        Host.Frame();
        Assert.Equal(new[] { "1°\nAna " + HudManager.FormatTime(50) }, Rows());

        challenge.UpdateRacer(Skin.FindSkin("tc-chevrolet-5"));
        Assert.Equal("Piloto CHEVROLET 5", challenge.contrincanteText.text);
        // ChallengeLevels is indexed by challenge id minus one: the last challenge configured was
        // 3, so index 2 takes the new racer.
        Assert.Equal("tc-chevrolet-5", GameManager.ChallengeLevels[2].defaultRacer);

        // Before SignIn no feed is posted; once signed in, the invite goes out with the caption
        // checked below.
        challenge.InviteFriends();
        Assert.Null(FB.LastFeed);
        SignIn();
        challenge.InviteFriends();
        Assert.Equal("Hace click y fijate si podes superarme!!!", FB.LastFeed.LinkCaption);
    }

    [Fact]
    public void PickerListsEnabledBodiesAndHandsThePickToTheChallenge()
    {
        Scene();
        GameManager.FacebookFriends = new List<FacebookFriend>();
        // Disabling tc-pista-chevrolet-3 is what leaves 11 rows once the picker shows CHEVROLET on
        // TC_PISTA.
        Skin.FindSkin(Content.SkinId(CategoryType.TC_PISTA, CarType.CHEVROLET, 3)).enable = false;
        challenge.ConfigureDesafioFacebook("2");
        challenge.PrepareChangeRace();
        System.Func<string[]> rows = () => Enumerable.Range(0, picker.container.transform.childCount).Select(i => picker.container.transform.GetChild(i))
            .Where(r => r.gameObject.activeSelf).Select(r => r.GetChild(0).FindChild("PilotName").GetComponent<Text>().text + (r.GetComponent<Toggle>().isOn ? "*" : "")).ToArray();
        // PrepareChangeRace opens on the current rival, tc-ford-2, so FORD and TC are checked and
        // row 2 carries the "*" of a toggle that is on.
        Assert.True(picker.marcaToggles[(int)CarType.FORD].isOn && picker.categoriaToggles[(int)CategoryType.TC].isOn);
        // Only numbers 1 to 12 appear, because Content disables number 13 of every make and
        // category.
        Assert.Equal(Enumerable.Range(1, 12).Select(n => n + " - Piloto FORD " + n + (n == 2 ? "*" : "")), rows());

        picker.ChangeMarca((int)CarType.CHEVROLET);
        Assert.Equal(Enumerable.Range(1, 12).Select(n => n + " - Piloto CHEVROLET " + n), rows());
        picker.ChangeCategoria((int)CategoryType.TC_PISTA);
        Assert.Equal(11, rows().Length);
        Assert.DoesNotContain("3 - Piloto CHEVROLET 3", rows());

        // ChangeSkin only marks the pick and the rival text is unchanged; UpdateRacer then applies
        // it and writes it to challenge 2, at index 1.
        picker.ChangeSkin(picker.container.transform.FindChild("7").gameObject);
        Assert.Equal("Piloto FORD 2", challenge.contrincanteText.text);
        picker.UpdateRacer();
        Assert.Equal("Piloto CHEVROLET 7", challenge.contrincanteText.text);
        Assert.Equal(Content.SkinId(CategoryType.TC_PISTA, CarType.CHEVROLET, 7), GameManager.ChallengeLevels[1].defaultRacer);
    }

    [Fact]
    public void MenuLoadsEventsAndFriendsTimesAndPicturesFromTheServer()
    {
        // A 2x2 PNG: red and green on the top row, blue and white below.
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(saveFolder, "e4.png"), System.Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEklEQVR4nGP4z8DAAMIM/4EAAB/uBfsL2WiLAAAAAElFTkSuQmCC"));
        using (var server = StartServer(saveFolder))
        {
            string image = server.Prefix + "packages/e4.png";
            server.Events.Add(new ServerEvent { IdEvento = 4, Premio = "Copa", Imagen = image, UnaVuelta = true, Vueltas = 3, Etapa = 2, Circuito = 5, CostoOro = 5, CostoCredito = 100, Habilitado = true });
            // Entries are (challenge id, friend id, seconds); f9 is not among the signed-in
            // friends, so its 10 seconds gets no row.
            server.Challenges.Add((2, "f1", 70.5));
            server.Challenges.Add((2, "f2", 65));
            server.Challenges.Add((2, "f9", 10));
            // The game is online and signed in with friends f1 and f2 before Scene(true), so the
            // menu it adds can load both events and friends.
            GameManager.IsOnLine = true;
            SignIn("f1", "f2");
            FB.HostPictures["f1"] = new Texture2D(2, 2);
            Scene(true);

            EventMultiplayer e = GameManager.EventsMultiplayers.Single();
            // UseAI is not set on the ServerEvent and comes back false; Etapa and Circuito arrive
            // as the StageType and CircuitType with those values.
            Assert.Equal(new object[] { 4, "Copa", image, true, false, 3, (StageType)2, (CircuitType)5, 5, 100, true },
                new object[] { e.IdEvento, e.Award, e.Image, e.OneLapTime, e.UseAI, e.Laps, e.Stage, e.Circuit, e.GoldCost, e.CreditCost, e.Enable });
            challenge.ConfigureDesafioFacebook("2");
            Assert.Equal(new[] { "1°\nAmigo f2 " + HudManager.FormatTime(65), "2°\nAmigo f1 " + HudManager.FormatTime(70.5f) }, Rows());
            // Here it is f1 who has a picture, from FB.HostPictures, and f1 ranks second, so row
            // "1" has a texture and row "0" has none.
            Assert.Null(table.FindChild("0").FindChild("Image").GetChild(0).GetComponent<RawImage>().texture);
            Assert.NotNull(table.FindChild("1").FindChild("Image").GetChild(0).GetComponent<RawImage>().texture);

            // The event's picture, as the event's result panel shows it.
            Assert.True(Host.RunUntil(() => { System.Threading.Thread.Sleep(1); return StorageManager.LoadEventPicture(4) != null; }, 5));
            var panel = Add<PanelEventResult>("Resultado");
            panel.rawImage = Add<RawImage>("Imagen", panel);
            panel.CreateImage(e);
            Texture2D shown = (Texture2D)panel.rawImage.texture;
            // GetPixel counts rows from the bottom, as in Unity, so (0,0) and (1,0) are the lower
            // blue and white pixels and (0,1) and (1,1) the upper red and green.
            Assert.Equal(new[] { Color.blue, Color.white, Color.red, Color.green }, new[] { shown.GetPixel(0, 0), shown.GetPixel(1, 0), shown.GetPixel(0, 1), shown.GetPixel(1, 1) });
        }
    }

    [Fact]
    public void MenuOfflineOrSignedOutLeavesListsEmpty()
    {
        // The user is signed in, but GameManager.IsOnLine is not set to true here, so the menu
        // leaves both lists empty.
        SignIn("f1");
        Scene(true);
        Assert.Empty(GameManager.EventsMultiplayers);
        Assert.Empty(GameManager.FacebookFriends);
        challenge.ConfigureDesafioFacebook("1");
        // With no friends, the rival still comes from challenge 1's default racer and the table
        // shows no rows.
        Assert.Equal("Piloto FORD 1", challenge.contrincanteText.text);
        Assert.Empty(Rows());

        using (var server = StartServer())
        {
            server.Events.Add(new ServerEvent { IdEvento = 1 });
            server.Challenges.Add((1, "f1", 60));
            GameManager.IsOnLine = true;
            // Now the game is online but signed out; Host.Reset and BeginScene start a fresh
            // scene, in which the event arrives and the friends list stays empty.
            FB.Logout();
            Host.Reset(saveFolder);
            Host.BeginScene();
            Scene(true);
            Assert.Single(GameManager.EventsMultiplayers);
            Assert.Empty(GameManager.FacebookFriends);
        }
    }
}
