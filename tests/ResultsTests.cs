/*
 * Drives the race scene through each race type and checks what the result panels show, save and
 * send. Race builds a twelve-car field with the player last and one hidden panel per RaceManager
 * field, then lets the countdown run out. Finish writes lap times and standings and marks the
 * player's car finished, so RaceManager fills its panels on the next frame. PlayLevel chains
 * qualifying, heat and final, and NextRace moves GameManager.RaceInstance on for the next Race
 * call. Saved data is read back with StorageManager.LoadUserData, and server uploads are awaited
 * with Host.RunUntil.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using GameServer;
using RacingGameKit;
using UnityEngine;
using Xunit;

// A 12-car race in "4 Race" whose laps and standings the test sets; RaceManager fills the result panels.
public class ResultsTests : GameTest
{
    /// <summary>
    /// Rebuilt by every Race call, together with all of its panels.
    /// </summary>
    RaceManager rm;
    /// <summary>
    /// Receives the lap times and standings that Finish writes; once set, the next Race call starts
    /// a new scene.
    /// </summary>
    Race_Manager race;

    public ResultsTests()
    {
        Content.Register();
        // Ends the current scene and begins the one that the first Race call fills.
        Host.EndScene();
        Host.BeginScene();
        // The challenge test expects this id in the uploaded time.
        Content.NewPlayer().FacebookId = "fb-me";
        GameManager.Configuration.Opponents = 12; // as ConfigRace forces it
        FB.Reset();
    }

    public override void Dispose() { FB.Reset(); base.Dispose(); }

    /// <summary>
    /// Marks the game online before starting the server on the configured web service address; the
    /// tests dispose of it in a using block.
    /// </summary>
    static Server StartServer() { GameManager.IsOnLine = true; return new Server(ConfigurationSettings.AppSettings["WebServiceManager"]).Start(); }

    /// <summary>"4 Race" loaded afresh: Race_Manager with ConfigRace's field (11 rivals, then the player), RaceManager
    /// and its hidden result panels with their widgets; ConfigRace starts the countdown and it runs out.</summary>
    void Race(RaceInstanceType instance, string level = "5", int desafio = -1)
    {
        // A second race in the same test resets the host to the same save folder and opens a new
        // scene, so each race gets fresh objects while later reloads still find what earlier races
        // saved.
        if (race != null) { Host.Reset(saveFolder); Host.BeginScene(); }
        // Challenge tests pass 2 for Desafio, event tests -2, and the other races keep -1.
        PlayerPrefs.SetString("Level", level);
        PlayerPrefs.SetInt("Desafio", desafio);
        GameManager.RaceInstance = instance;
        race = Add<Race_Manager>("_RaceManager");
        // Eleven enabled TC skins other than tc-chevrolet-12 take numbers 1–11, and the player
        // drives tc-chevrolet-12 as number 12, so in a freshly built field the player is at index
        // 11.
        race.racers = GameManager.Skins.Where(s => s.category == CategoryType.TC && s.enable && s.id != "tc-chevrolet-12").Take(11)
            .Select((s, i) => new Racer(s, i + 1, false)).Concat(new[] { new Racer(Skin.FindSkin("tc-chevrolet-12"), 12, true) }).ToList();
        rm = race.gameObject.AddComponent<RaceManager>();
        rm.race_Manager = race;
        // Every public field of RaceManager except its Race_Manager link holds a panel. Each panel
        // gets its own GameObject, and every public field of the panel is filled: back-links to
        // RaceManager and race, twelve widgets for arrays (one per racer row) and a single widget
        // otherwise.
        foreach (FieldInfo f in typeof(RaceManager).GetFields().Where(f => f.FieldType != typeof(Race_Manager)))
        {
            Component panel = new GameObject(f.Name).AddComponent(f.FieldType);
            foreach (FieldInfo w in f.FieldType.GetFields())
                w.SetValue(panel, w.FieldType == typeof(RaceManager) ? rm : w.FieldType == typeof(Race_Manager) ? race
                    : w.FieldType.IsArray ? Widgets(w.FieldType.GetElementType(), 12) : Widgets(w.FieldType, 1).GetValue(0));
            // Panels start hidden, so the activeSelf asserts show which panel the finished race
            // opened.
            panel.gameObject.SetActive(false);
            f.SetValue(rm, panel);
        }
        Host.EndScene();
        Host.Frame();
        race.StartCountdown();
        Host.Run(6, 0.5f); // the countdown runs out
    }

    /// <summary>
    /// Plain GameObjects are stored as they are and left inactive, so flags such as nuevoRecord
    /// read false until the code shows them; any other type is added as a component to an active
    /// object.
    /// </summary>
    static Array Widgets(Type type, int n)
    {
        Array a = Array.CreateInstance(type, n);
        for (int i = 0; i < n; i++)
        {
            GameObject g = new GameObject("w" + i);
            a.SetValue(type == typeof(GameObject) ? g : (object)g.AddComponent(type), i);
            g.SetActive(type != typeof(GameObject));
        }
        return a;
    }

    /// <summary>Racer i of the grid ends in places[i] (or standings[i]) with two laps, 60 s + place (the first
    /// `spread` slower); then the player's car reports finished.</summary>
    void Finish(int[] places, float lap = 60, float spread = 0.5f, int[] standings = null)
    {
        // With lap 60 and spread 0.5, place 3 gives laps of 63.5 and 63 s. Qualifying shows the
        // best lap, 01:03.000, while heats and finals show the total of 126.5 s, 02:06.500.
        for (int i = 0; i < places.Length; i++)
        {
            race.RegisteredRacers[i].RacerLapTimes = new List<float> { lap + places[i] + spread, lap + places[i] };
            // Without standings, the finishing place doubles as the standing; the first qualifying
            // test passes them apart to show that the table ranks by lap time.
            race.RegisteredRacers[i].RacerStanding = (standings ?? places)[i];
        }
        // The race ends when the player's car finishes, and the frame after it lets RaceManager
        // fill the panels.
        race.GetplayerCar().GetComponent<Racer_Register>().IsRacerFinished = true;
        Host.Frame();
    }

    /// <summary>The player (at grid index playerGrid) in playerPlace, the others in grid order.</summary>
    static int[] Places(int playerGrid, int playerPlace)
    {
        // Places 1–12 without the player's, then the player's place inserted at its index:
        // Places(11, 2) gives 1, 3, 4, …, 12, 2 and Places(1, 1) gives 2, 1, 3, …, 12.
        List<int> places = Enumerable.Range(1, 12).Where(p => p != playerPlace).ToList();
        places.Insert(playerGrid, playerPlace);
        return places.ToArray();
    }

    /// <summary>Qualifying, heat and final of a level, the player in the places given.</summary>
    void PlayLevel(string level, int qualifying, int heat, int final, float spread = 0.5f)
    {
        Race(RaceInstanceType.CLASIFICACION, level);
        // Qualifying starts from the fixed field, with the player at index 11.
        Finish(Places(11, qualifying));
        Race(RaceInstanceType.SERIE, level);
        // The heat grid follows the qualifying order, as the heat test asserts, so the player
        // starts at index qualifying − 1.
        Finish(Places(qualifying - 1, heat));
        Race(RaceInstanceType.FINAL, level);
        Finish(Places(qualifying - 1, final), 60, spread);
    }

    /// <summary>
    /// The final's starting order as the panel lists it, joined with bars.
    /// </summary>
    static string Names(PanelFinalIn p) { return string.Join("|", p.textsNombres.Select(t => t.text)); }

    /// <summary>
    /// The same joined form for results, with the player under the name the panels print for them.
    /// </summary>
    static string Names(IEnumerable<RaceResult> results) { return string.Join("|", results.Select(r => r.IsPlayer ? "Perez, Juan" : r.Skin.pilotName)); }

    [Fact]
    public void QualifyingFillsTheTableKeepsTheRecordsAndFormsTheHeats()
    {
        using (Server server = StartServer())
        {
            Race(RaceInstanceType.CLASIFICACION);
            List<Racer> grid = race.racers;
            // Standings run in grid order, unlike the places, so the table must rank by best lap:
            // grid 0 with 61 s comes first, the player with 62 s second, and grid 10 with 72 s
            // last.
            Finish(new[] { 1, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 2 }, standings: Enumerable.Range(1, 12).ToArray());
            PanelClasificactionResult table = rm.panelClasificactionResult;
            Assert.True(table.gameObject.activeSelf);
            Assert.Equal(grid[0].Skin.pilotName, table.textsNombres[0].text);
            Assert.Equal("Perez, Juan", table.textsNombres[1].text);
            Assert.Equal("01:02.000", table.textsTiempos[1].text);
            Assert.Equal(Color.red, table.textsNombres[1].color);
            Assert.Equal(grid[1].Skin.pilotName, table.textsNombres[2].text);
            Assert.Equal(grid[10].Skin.pilotName, table.textsNombres[11].text);
            Assert.Equal("01:12.000", table.textsTiempos[11].text);
            // The 62 s lap is the level's first record, so the flag shows and a single record
            // reaches the server for level 5 with 62.0.
            Assert.True(table.nuevoRecord.activeSelf);
            Assert.Equal((5L, 7L, 62.0), server.Records.Single());
            // After reloading, the save holds 62 s as both the personal and the track best, under
            // the player's full name.
            StorageManager.LoadUserData();
            Assert.Equal(62f, GameManager.Player.GetLevelInfo(5).MyBestTime);
            Assert.Equal(62f, GameManager.Player.GetLevelInfo(5).BestTime);
            Assert.Equal("Juan Perez", GameManager.Player.GetLevelInfo(5).UserBestTime);

            // heats: qualifying places 1-4-7-10, 2-5-8-11, 3-6-9-12
            List<RaceResult> q = GameManager.ClasificationResults;
            Assert.Equal(Names(new[] { 0, 3, 6, 9, 1, 4, 7, 10, 2, 5, 8, 11 }.Select(i => q[i])),
                string.Join("|", rm.panelSerieIn.labelsNombres.Select(t => t.text)));
            // The player qualified second and lands at index 4, the second row of heat 2, in red.
            Assert.Equal(Color.red, rm.panelSerieIn.labelsNombres[4].color);

            // After qualifying, NextRace asks for the race scene again with the heat as the next
            // instance.
            rm.NextRace();
            Assert.Equal("4 Race", Host.RequestedScene);
            Assert.Equal(RaceInstanceType.SERIE, GameManager.RaceInstance);

            // a slower lap changes nothing
            Race(RaceInstanceType.CLASIFICACION);
            // A best lap of 71 s is above the stored 62, so there is no flag, no upload, and the
            // saved best stays.
            Finish(Places(11, 1), 70);
            Assert.False(rm.panelClasificactionResult.nuevoRecord.activeSelf);
            Assert.Single(server.Records);
            StorageManager.LoadUserData();
            Assert.Equal(62f, GameManager.Player.GetLevelInfo(5).MyBestTime);
        }
    }

    [Fact]
    public void HeatsRankTheirMembersMarkTheFastestAndGridTheFinal()
    {
        using (Server server = StartServer())
        {
            Race(RaceInstanceType.CLASIFICACION);
            // The player qualifies second, so heat 2 holds q[1] (the player), q[4], q[7] and
            // q[10].
            Finish(Places(11, 2));
            List<RaceResult> q = GameManager.ClasificationResults;
            rm.NextRace();
            LevelInfo info = GameManager.Player.GetLevelInfo(5);
            // A track best of 70 s held by another name is set before the heat, so the heat's 65 s
            // lap beats it but not the player's own 62.
            info.BestTime = 70;
            info.UserBestTime = "Otro";

            // NextRace already moved RaceInstance to the heat, and its grid keeps the qualifying
            // order.
            Race(GameManager.RaceInstance);
            Assert.Equal(q.Select(r => r.Skin), race.RegisteredRacers.Select(d => d.Racer.Skin));
            // In heat 2, q[10] finishes 1st overall, the player 5th, q[4] 6th and q[7] 9th, so
            // rows 4 and 5 (heat 2's block) are q[10] and the player. Heat 3's last, q[11] in
            // place 12, fills row 11.
            Finish(new[] { 2, 5, 3, 4, 6, 7, 8, 9, 10, 11, 1, 12 });
            PanelSerieResult p = rm.panelSerieResult;
            Assert.True(p.gameObject.activeSelf);
            Assert.Equal(q[10].Skin.pilotName, p.labelsNombres[4].text);
            Assert.Equal("Perez, Juan", p.labelsNombres[5].text);
            Assert.Equal(Color.red, p.labelsTiempos[5].color);
            // The player's row shows two laps and 65.5 + 65 = 130.5 s.
            Assert.Equal("2", p.labelsVueltas[5].text);
            Assert.Equal("02:10.500", p.labelsTiempos[5].text);
            Assert.Equal(q[11].Skin.pilotName, p.labelsNombres[11].text);
            // The player's heat is the active one, and only its title is highlighted.
            Assert.Equal(2, GameManager.ActiveSerie);
            Assert.Equal(Color.cyan, p.labelsTitulosSerie2[0].color);
            Assert.NotEqual(Color.cyan, p.labelsTitulosSerie1[0].color);
            Assert.NotEqual(Color.cyan, p.labelsTitulosSerie3[0].color);

            // a lap under the track record but over the personal one: only the track record moves
            Assert.True(p.nuevoRecord.activeSelf);
            Assert.Equal(65f, info.BestTime);
            Assert.Equal("Juan Perez", info.UserBestTime);
            Assert.Equal(62f, info.MyBestTime);
            // The upload is waited for; it is the second record, after qualifying's 62 s.
            Assert.True(Host.RunUntil(() => server.Records.Count == 2, 5));
            Assert.Equal((5L, 7L, 65.0), server.Records[1]);

            // the final's grid: heat winners, then second places...
            Assert.Equal(Names(new[] { 0, 10, 2, 3, 1, 5, 6, 4, 8, 9, 7, 11 }.Select(i => q[i])), Names(rm.panelFinalIn));
            Assert.Equal(Color.red, rm.panelFinalIn.textsNombres[4].color);

            // After the heat, NextRace requests the race scene again, now for the final.
            rm.NextRace();
            Assert.Equal("4 Race", Host.RequestedScene);
            Assert.Equal(RaceInstanceType.FINAL, GameManager.RaceInstance);
        }
    }

    [Fact]
    public void FinalFillsTheTableAndPaysTheObjectiveOnce()
    {
        User player = GameManager.Player;
        // The consumable assert below expects this -1 to still be in place after the level.
        player.Consumible1 = -1;
        PlayLevel("7", 2, 12, 3); // level 7: podium, prize 7000
        List<RaceResult> q = GameManager.ClasificationResults;
        PanelFinalResult p = rm.panelFinalResult;
        Assert.True(p.gameObject.activeSelf);
        Assert.Equal(q[0].Skin.pilotName, p.textsNombres[0].text);
        Assert.Equal(q[2].Skin.pilotName, p.textsNombres[1].text);
        Assert.Equal("Perez, Juan", p.textsNombres[2].text);
        Assert.Equal(Color.red, p.textsTiempos[2].color);
        Assert.Equal("2", p.textsVueltas[2].text);
        Assert.Equal("02:06.500", p.textsTiempos[2].text);

        PanelObjetiveValidation v = rm.panelObjetiveValidation;
        Assert.Equal("HACER PODIO EN LA FINAL", v.labelObjetive.text);
        Assert.Equal("OBJETIVO CUMPLIDO", v.labelMainBanner.text);
        // The player finishes 3rd in the final and 2nd in qualifying. The heat shows 4th, last of
        // the four in heat 2, although the player was 12th overall there.
        Assert.Equal("3|4|2", v.labelPosicionFinal.text + "|" + v.labelPosicionSerie.text + "|" + v.labelPosicionClasificacion.text);
        // The first lap of the final: 60 + 3 + 0.5 s.
        Assert.Equal("01:03.500", v.labelsTiempos[0].text);
        StorageManager.LoadUserData();
        // The 7000 prize is added to the 30000 the profile starts with.
        Assert.Equal(37000, GameManager.Player.Credits);
        Assert.True(GameManager.Player.GetLevelInfo(7).IsComplete);
        Assert.Equal(new[] { -1, 0, 1, 2, 4 }, new[] { GameManager.Player.Consumible1, GameManager.Player.Consumible2,
            GameManager.Player.Consumible3, GameManager.Player.Consumible4, GameManager.Player.Consumible5 });

        // Winning the final again keeps the banner but pays nothing more, so credits stay at
        // 37000.
        Race(RaceInstanceType.FINAL, "7");
        Finish(Places(1, 1));
        Assert.Equal("OBJETIVO CUMPLIDO", rm.panelObjetiveValidation.labelMainBanner.text);
        Assert.Equal(37000, GameManager.Player.Credits);
        // After a final, NextRace returns to the menu scene.
        rm.NextRace();
        Assert.Equal("3 Menu", Host.RequestedScene);
    }

    [Fact]
    public void EachObjectiveTypeIsMetOrNot()
    {
        // The final's place decides most cases. The time-spread objective is met with laps 0.9 s
        // apart and missed at exactly 1 s, and the win-everything objectives also check the heat
        // and qualifying places.
        var cases = new (ObjetiveType type, int qualifying, int heat, int final, float spread, bool met)[] {
            (ObjetiveType.ENTRAR_AL_PODIO, 2, 1, 3, .5f, true), (ObjetiveType.ENTRAR_AL_PODIO, 2, 1, 4, .5f, false),
            (ObjetiveType.NO_TERMINAR_ULTIMO_EN_FINAL, 2, 1, 11, .5f, true), (ObjetiveType.NO_TERMINAR_ULTIMO_EN_FINAL, 2, 1, 12, .5f, false),
            (ObjetiveType.TERMINAR_PRIMERO, 2, 12, 1, .5f, true), (ObjetiveType.TERMINAR_PRIMERO, 1, 1, 2, .5f, false),
            (ObjetiveType.CUARTO_EN_LA_FINAL, 2, 1, 4, .5f, true), (ObjetiveType.CUARTO_EN_LA_FINAL, 2, 1, 5, .5f, false),
            (ObjetiveType.ENCERRAR_TIEMPOS_EN_1_SEGUNDO, 2, 1, 5, .9f, true), (ObjetiveType.ENCERRAR_TIEMPOS_EN_1_SEGUNDO, 2, 1, 5, 1f, false),
            (ObjetiveType.GANAR_SERIE_Y_FINAL, 5, 1, 1, .5f, true), (ObjetiveType.GANAR_SERIE_Y_FINAL, 1, 12, 1, .5f, false),
            (ObjetiveType.GANAR_CLASIFICACION_SERIE_Y_FINAL, 1, 1, 1, .5f, true), (ObjetiveType.GANAR_CLASIFICACION_SERIE_Y_FINAL, 2, 1, 1, .5f, false),
        };
        foreach (var c in cases)
        {
            // Each case plays the level numbered by its objective's value, or level 7 when that
            // value is 0. The banner is prefixed with the type, so a failing case names itself.
            PlayLevel(((int)c.type == 0 ? 7 : (int)c.type).ToString(), c.qualifying, c.heat, c.final, c.spread);
            Assert.Equal(c.type + (c.met ? " OBJETIVO CUMPLIDO" : " OBJETIVO NO CUMPLIDO"), c.type + " " + rm.panelObjetiveValidation.labelMainBanner.text);
        }
    }

    [Fact]
    public void ChallengeWinIsRankedPaidReportedAndPosted()
    {
        using (Server server = StartServer())
        {
            // Seven friends have times of 100–700 s, so the player's 122.5 s ranks second of
            // eight.
            GameManager.ChallengeResults = Enumerable.Range(1, 7).Select(i => new ChallengeResult("fb-" + i, "Amigo " + i, 100 * i, null)).ToList();
            Race(RaceInstanceType.CHALLENGE, "2", 2);
            Finish(Places(11, 1));
            PanelChallengeResult p = rm.panelChallengeResult;
            Assert.True(p.gameObject.activeSelf);
            // 61.5 + 61 = 122.5 s.
            Assert.Equal("02:02.500", p.textTiempo.text);
            // Second of eight pays 1800, which is saved on top of 30000.
            Assert.Equal("$ 1800", p.textPremio.text);
            Assert.Equal("2°\nJuan Perez", p.textNombreAmigos[1].text);
            Assert.Equal("6°\nAmigo 5", p.textNombreAmigos[5].text);
            // Only six rows are filled; the seventh stays empty although eight times are known.
            Assert.Equal("", p.textNombreAmigos[6].text);
            StorageManager.LoadUserData();
            Assert.Equal(31800, GameManager.Player.Credits);
            Assert.Equal(0, GameManager.Player.Consumible1);
            Assert.True(Host.RunUntil(() => server.Challenges.Count == 1, 5));
            // The upload carries the challenge number, the player's id and the total time.
            Assert.Equal((2L, "fb-me", 122.5), server.Challenges[0]);

            FB.HostUserId = "fb-me";
            p.CallFBFeed();
            Assert.True(FB.IsLoggedIn);
            // The feed text names the rival passed and the place reached.
            Assert.Equal("SUPERE A PILOTO FORD 2 Y QUEDE EN LA POSICION 2", FB.LastFeed.LinkDescription);
            rm.NextRace();
            Assert.Equal("3 Menu", Host.RequestedScene);
        }
    }

    [Fact]
    public void ChallengePrizeFollowsThePlaceGainedAndOnlyAWin()
    {
        // friends' times, the player's earlier time (0: none), standing, prize; the player's time is 122.5
        var cases = new (float[] others, float mine, int standing, int prize)[] {
            (new float[] { 100 }, 0, 2, 0), (new float[] { 200 }, 0, 1, 2000), (new float[] { 100, 101, 102, 103 }, 0, 1, 1200),
            (new float[] { 100, 101, 102, 103, 104 }, 0, 1, 0), (new float[] { 100, 200 }, 300, 1, 1800),
            (new float[] { 100, 200 }, 150, 1, 0), (new float[] { 100 }, 110, 1, 0),
        };
        // With no earlier time, first of two pays 2000, fifth of five pays 1200 and sixth of six
        // pays nothing. An earlier 300 s lets 122.5 s climb from third to second for 1800, while
        // an earlier 150 or 110 s gains no place and pays nothing. Standing 2 pays nothing.
        foreach (var c in cases)
        {
            // as the menu ranks them, fastest first
            GameManager.ChallengeResults = c.others.Select(t => new ChallengeResult("fb-" + t, "Amigo", t, null))
                .Concat(c.mine != 0 ? new[] { new ChallengeResult("fb-me", "Juan Perez", c.mine, null) } : new ChallengeResult[0]).OrderBy(r => r.Time).ToList();
            // Credits are compared with their value before each race, because all cases share one
            // profile.
            int credits = GameManager.Player.Credits;
            Race(RaceInstanceType.CHALLENGE, "2", 2);
            Finish(Places(11, c.standing));
            Assert.Equal("$ " + c.prize, rm.panelChallengeResult.textPremio.text);
            Assert.Equal(credits + c.prize, GameManager.Player.Credits);
        }
    }

    [Fact]
    public void EventTimeIsUploadedAndItsPositionShown()
    {
        using (Server server = StartServer())
        {
            // Two earlier times for event 4, 100 and 200 s, put the player's 122.5 s second.
            server.EventTimes.Add((1, 4, 100.0, 0));
            server.EventTimes.Add((2, 4, 200.0, 0));
            GameManager.EventsMultiplayers = new List<EventMultiplayer> {
                new EventMultiplayer(3, "Copa", "http://img.example/3.jpg", true, true, 2, 0, 0, 1, 100, true),
                new EventMultiplayer(4, "Copa", "http://img.example/4.jpg", false, true, 2, 0, 0, 1, 100, true) };
            Texture2D picture = new Texture2D(2, 2);
            picture.SetPixels(Enumerable.Repeat(Color.red, 4).ToArray());
            // The panel is expected to show this red picture, saved under event 4's name.
            ES2.SaveImage(picture, "QUATELIN/PictureEvent4.jpg");

            Race(RaceInstanceType.EVENT, "1", -2);
            Finish(Places(11, 1));
            PanelEventResult p = rm.panelEventResult;
            Assert.True(p.gameObject.activeSelf);
            Assert.Equal("02:02.500", p.timeLabel.text);
            // The position appears only after the upload, hence the wait.
            Assert.True(Host.RunUntil(() => p.positionLabel.text == "2", 5));
            // The upload names event 4, the 122.5 s total and the car type of the player's skin.
            Assert.Equal((7L, 4L, 122.5, (int)CarType.CHEVROLET), server.EventTimes.Last());
            Assert.Equal(Color.red, ((Texture2D)p.rawImage.texture).GetPixel(1, 1));
            p.OpenLink();
            Assert.Equal("http://www.racing.example/multiplayer.html", Host.OpenedUrl);
            rm.NextRace();
            Assert.Equal("3 Menu", Host.RequestedScene);

            // one lap: the best lap counts; a loss shows the placeholders and sends nothing
            Race(RaceInstanceType.EVENT, "0", -2);
            Finish(Places(11, 1));
            // 61 s, the better of 61.5 and 61, beats both stored times, hence position 1.
            Assert.Equal("01:01.000", rm.panelEventResult.timeLabel.text);
            Assert.True(Host.RunUntil(() => rm.panelEventResult.positionLabel.text == "1", 5));
            Race(RaceInstanceType.EVENT, "0", -2);
            Finish(Places(11, 3));
            p = rm.panelEventResult;
            Assert.Equal("OBJETIVO NO CUMPLIDO|--|-.--:---", p.mainLabel.text + "|" + p.positionLabel.text + "|" + p.timeLabel.text);
            // A second of waiting lets any late upload land; the four entries are the two seeded
            // times and the two wins.
            Host.Run(1);
            Assert.Equal(4, server.EventTimes.Count);
        }
    }
}
