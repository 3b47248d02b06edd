/*
 * Builds parts of the menu scenes by hand and checks what they show and what a choice stores. The
 * parts are the level list, the per-category level scroller, the body browser, the bottom bar,
 * MenuManager and GameSetup. Most tests first call Content.Register and Content.NewPlayer, wire
 * components with Add and close the scene with Host.EndScene. They then advance with Host.Frame or
 * Host.Run before asserting. A selection is read back from the PlayerPrefs keys "Level" and
 * "Desafio" and from GameManager, which is where the menu leaves it for the race scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level lists, body browser, bottom bar, menu choices, content.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Looks up the child by a path relative to t; a wrong path makes Find return null and
    /// GetComponent throw NullReferenceException.
    /// </summary>
    static string Text(Transform t, string path) { return t.Find(path).GetComponent<Text>().text; }

    /// <summary>The menu with its bottom bar, as GetInstance() hands it out.</summary>
    internal static MenuManager NewMenu()
    {
        MenuManager menu = Add<MenuManager>("MenuManager");
        // The BottomBar shares its object with a CanvasGroup, whose alpha SetVisible changes in
        // the bottom-bar test.
        menu.bottomBar = Add<CanvasGroup>("BottomBar").gameObject.AddComponent<BottomBar>();
        // Only the centre label is wired here; the bottom-bar test adds the side buttons and
        // labels itself.
        menu.bottomBar.centerLabel = Add<Text>("CenterText", menu.bottomBar);
        return menu;
    }

    [Fact]
    public void LevelList_OneButtonPerLevelLockedAboveProgressAndClickChoosesIt()
    {
        // The returned setup is kept for its circuitSprites, which the list must use by level
        // number.
        GameSetup setup = Content.Register();
        Content.NewPlayer(17);
        // With 17 finished levels, level 17 counts as done, 18 as the current one and 19 onward as
        // locked, as the asserts below check.
        GameManager.Player.FinishedLevels = 17;
        MenuManager menu = NewMenu();
        RectTransform content = Add<RectTransform>("Content");
        // The template is named "16" and is 350 wide; the asserted x of 700 for button 18 is two
        // of those widths past the first button.
        RectTransform button = Add<RectTransform>("16", content);
        button.sizeDelta = new Vector2(350, 100);
        // The persistent listener passes the button's own GameObject, whose name is the level
        // number that SeleccionarNivel stores.
        button.gameObject.AddComponent<Button>().onClick.AddPersistentListener(menu.SeleccionarNivel, button.gameObject);
        ScrollViewNivelesItem item = button.gameObject.AddComponent<ScrollViewNivelesItem>();
        item.imageBanner = button.gameObject.AddComponent<Image>();
        // Locked buttons get this sprite in place of their banner, as the check on locked button
        // 19 shows.
        item.disableBanner = new Sprite();
        Transform cartel = Add<Transform>("ImageCartel", button);
        item.labelScene = Add<Text>("TextSceneName", cartel);
        item.labelNumber = Add<Text>("TextCircuitNumber", cartel);
        item.labelCarrera = Add<Text>("TextCarrera", button);
        // The detail labels only need to exist under the expected names; the creator and the Text
        // helper find them by name.
        foreach (string name in new[] { "TextCategoriaDetalle", "TextCircuitoDetalle", "TextObjetivoDetalle", "TextPremioDetalle" }) Add<Text>(name, button);
        Add<Image>("ImageCircuit", button);
        ScrollViewLevelsCreator creator = Add<ScrollViewLevelsCreator>("Creator");
        creator.menuManager = menu;
        creator.buttom = button.gameObject;
        creator.category = CategoryType.TC_PISTA;
        creator.sprites = setup.circuitSprites;
        Host.EndScene();
        Host.Run(0.06f);

        // Enumerable.Range(16, 20) is 16 through 35, so the content must hold exactly those twenty
        // buttons in order, template name included.
        Assert.Equal(Enumerable.Range(16, 20).Select(i => i.ToString()), content.Cast<Transform>().Select(t => t.name));
        Transform done = content.Find("17"), current = content.Find("18"), locked = content.Find("19");
        Assert.Equal(new[] { "18", "- TC PISTA", "- OLAVARRIA LARGO", "- $18000" },
            new[] { "ImageCartel/TextCircuitNumber", "TextCategoriaDetalle", "TextCircuitoDetalle", "TextPremioDetalle" }.Select(p => Text(current, p)));
        Assert.NotEmpty(Text(current, "ImageCartel/TextSceneName"));
        Assert.NotEmpty(Text(current, "TextObjetivoDetalle"));
        Assert.Same(setup.circuitSprites[18], current.Find("ImageCircuit").GetComponent<Image>().sprite);
        Assert.Equal(700, ((RectTransform)current).anchoredPosition.x);
        // Only the current level's prize is shown in red; a done level's prize, like a locked
        // level's details, is masked with asterisks.
        Assert.Equal(Color.red, current.Find("TextPremioDetalle").GetComponent<Text>().color);
        Assert.Equal("**************", Text(done, "TextPremioDetalle"));
        Assert.Equal(new[] { "BLOQUEADO", "", "**************", "**************" },
            new[] { "ImageCartel/TextSceneName", "ImageCartel/TextCircuitNumber", "TextCircuitoDetalle", "TextPremioDetalle" }.Select(p => Text(locked, p)));
        Assert.Same(item.disableBanner, locked.GetComponent<Image>().sprite);

        // Clicking a locked button stores nothing, while clicking the current one stores "18"
        // under Level and -1 under Desafio.
        locked.GetComponent<Button>().Click();
        Assert.False(PlayerPrefs.HasKey("Level"));
        current.GetComponent<Button>().Click();
        Assert.Equal("18", PlayerPrefs.GetString("Level"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Desafio"));
    }

    /// <summary>ScrollViewNiveles with four category lists and toggles (TCPM first, TC last).</summary>
    static ScrollViewNiveles NewNiveles()
    {
        ScrollViewNiveles n = Add<ScrollRect>("ScrollNiveles").gameObject.AddComponent<ScrollViewNiveles>();
        // The contents are indexed 0 to 3 in the same order as the toggles, so index 1 is the
        // second category.
        n.contents = Enumerable.Range(0, 4).Select(i => Add<RectTransform>("Content" + i).gameObject).ToArray();
        n.toggles = Enumerable.Range(0, 4).Select(i => {
            Toggle t = Add<Toggle>("Toggle" + i);
            // Each lock image starts inactive, so Locked can only be true where the scroller turns
            // it on.
            Add<Image>("ImageLock", t).gameObject.SetActive(false);
            Add<Image>("Background", t);
            return t.gameObject;
        }).ToArray();
        // Level 151 starts hidden and may only appear once every level is finished.
        n.level151 = new GameObject("151");
        n.level151.SetActive(false);
        return n;
    }

    /// <summary>
    /// A toggle counts as locked only when its lock image is visible and its Toggle is disabled at
    /// once.
    /// </summary>
    static bool Locked(GameObject toggle) { return toggle.transform.Find("ImageLock").gameObject.activeSelf && !toggle.GetComponent<Toggle>().enabled; }

    [Fact]
    public void Niveles_OpensTheCategoryOfProgressShowsLevel151ShowsRivalAndPosts()
    {
        Content.Register();
        Content.NewPlayer(40);
        GameManager.Player.FinishedLevels = 40;
        ScrollViewNiveles n = NewNiveles();
        // An item named "2"; its competitor label is checked after the first frame.
        ScrollViewNivelesDesafioItem rival = Add<ScrollViewNivelesDesafioItem>("2");
        rival.labelCompetidor = Add<Text>("TextCompetidor", rival);
        Host.EndScene();
        Host.Frame();
        // With 40 levels finished only content 1 is active; it becomes the ScrollRect's content,
        // is scrolled to x -1750, and only toggle 0 stays locked.
        Assert.Equal(new[] { false, true, false, false }, n.contents.Select(c => c.activeSelf));
        Assert.Same(n.contents[1].GetComponent<RectTransform>(), n.GetComponent<ScrollRect>().content);
        Assert.Equal(-1750, n.contents[1].GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(new[] { true, false, false, false }, n.toggles.Select(Locked));
        Assert.True(n.toggles[1].GetComponent<Toggle>().isOn);
        Assert.False(n.level151.activeSelf);
        Assert.Equal("PILOTO FORD 2", rival.labelCompetidor.text);

        // A second scroller built after the player reaches 150 levels shows level 151, opens
        // content 0 at width 450 and locks no toggle.
        GameManager.Player.FinishedLevels = 150;
        ScrollViewNiveles all = NewNiveles();
        Host.Frame();
        Assert.True(all.level151.activeSelf);
        Assert.Equal(new[] { true, false, false, false }, all.contents.Select(c => c.activeSelf));
        Assert.Equal(450, all.contents[0].GetComponent<RectTransform>().sizeDelta.x);
        Assert.DoesNotContain(true, all.toggles.Select(Locked));

        // The feed: signed out and cancelled posts nothing; a sign-in is saved, then posts.
        FB.Reset();
        // FB state is static, so Reset clears it first; with no host user id set, CallFBFeed posts
        // no feed.
        all.CallFBFeed();
        Assert.Null(FB.LastFeed);
        // Once an id is present the feed is posted, and the id reaches the saved user data, as
        // reloading it with LoadUserData shows.
        FB.HostUserId = "fb9";
        all.CallFBFeed();
        Assert.Equal("LOGRE COMPLETAR TODOS LOS NIVELES DEL JUEGO", FB.LastFeed.LinkDescription);
        StorageManager.LoadUserData();
        Assert.Equal("fb9", GameManager.Player.FacebookId);
        // FB is reset again so its static state does not reach other tests.
        FB.Reset();
    }

    [Fact]
    public void SkinBrowser_BuildsAListPerMakeAndCategoryAndTurnsOnTheFirstEnabledBody()
    {
        GameSetup setup = Content.Register();
        // One body is disabled so that its list entry shows the disabled look checked further
        // down.
        setup.skins.First(s => s.id == "tc-pista-chevrolet-1").enable = false;
        Content.NewPlayer();
        // NewMenu is needed because the browser writes the chosen body to
        // MenuManager.GetInstance().bottomBar.
        NewMenu();
        CarSelectionManager cars = GarageTests.NewCarSelection();
        ScrollViewSkinsCreator creator = Add<RectTransform>("Image").gameObject.AddComponent<ScrollViewSkinsCreator>();
        // The template is 40 tall, and the list stacks its copies downward by that height, so the
        // second entry sits at y -40.
        RectTransform template = Add<RectTransform>("tc-chevrolet-1", creator);
        template.sizeDelta = new Vector2(100, 40);
        // Each copy keeps a listener that calls cars.SelectCar with the copy's own GameObject.
        template.gameObject.AddComponent<Toggle>().onValueChanged.AddPersistentListener(cars.SelectCar, template.gameObject);
        ScrollViewSkinItem item = template.gameObject.AddComponent<ScrollViewSkinItem>();
        item.textName = Add<Text>("Label", template);
        item.imageBackground = Add<Image>("Background", template);
        Add<Image>("Checkmark", item.imageBackground);
        creator.buttom = template.gameObject;
        Host.EndScene();
        // Start2 is called directly after the scene is closed, and a short run then lets the lists
        // form.
        creator.Start2();
        Host.Run(0.04f);

        // One lookup per pair of make and category, named "Image-" plus make plus "-" plus
        // category.
        var lists = from make in Content.Makes from category in Content.Categories select GameObject.Find("Image-" + make + "-" + category);
        // Exactly 16 of those pairs must have a list, and each such list must hold 13 entries.
        Assert.Equal(16, lists.Count(l => l != null && l.transform.childCount == 13));
        Transform list = GameObject.Find("Image-CHEVROLET-TC_PISTA").transform;
        Assert.Equal("tc-pista-chevrolet-2", list.GetChild(1).name);
        Assert.Equal(-40, ((RectTransform)list.GetChild(1)).anchoredPosition.y);
        Assert.Equal("2\nPiloto CHEVROLET 2", Text(list.GetChild(1), "Label"));
        // Child 0 is the body disabled above; its label is not white, its toggle is disabled and
        // its checkmark hidden.
        Transform disabled = list.GetChild(0);
        Assert.NotEqual(Color.white, disabled.Find("Label").GetComponent<Text>().color);
        Assert.False(disabled.GetComponent<Toggle>().enabled);
        Assert.False(disabled.Find("Background/Checkmark").gameObject.activeSelf);

        ScrollViewSkin view = Add<ScrollRect>("ScrollSkins").gameObject.AddComponent<ScrollViewSkin>();
        view.toggles = new[] { Add<Toggle>("ToggleChevrolet").gameObject };
        view.textCategory = Add<Text>("TextCategory");
        view.carSelectionManager = cars;
        view.contentChevroletTCP = list.gameObject;
        // SetFirstIn with an object named "ButtonTCP" opens the TC PISTA list. After a frame the
        // first enabled body, child 1 because child 0 is disabled, is the one turned on.
        view.SetFirstIn(new GameObject("ButtonTCP"));
        Host.Frame();
        Assert.Equal("TC PISTA", view.textCategory.text);
        Assert.Same(list, view.GetComponent<ScrollRect>().content);
        Assert.Equal(new[] { false, true, false }, list.Cast<Transform>().Take(3).Select(t => t.GetComponent<Toggle>().isOn));
        Assert.Equal("CHEVROLET - 2 - Piloto CHEVROLET 2", MenuManager.GetInstance().bottomBar.centerLabel.text);
        // The garage bodies of other makes get textures as well: here one of them shows its first
        // pista skin's texture.
        Assert.Same(Skin.FindSkin("tc-pista-dodge-1").texture, cars.carsBodies[(int)CarType.DODGE].material.mainTexture);
    }

    [Fact]
    public void BottomBar_SidesRunTheirDelegatesOnlyWhenEnabled()
    {
        BottomBar bar = NewMenu().bottomBar;
        bar.leftButton = Add<Button>("LeftButton", bar);
        bar.rightButton = Add<Button>("RightButton", bar);
        bar.leftLabel = Add<Text>("LeftText", bar);
        bar.rightLabel = Add<Text>("RightText", bar);
        Host.EndScene();
        List<string> clicks = new List<string>();
        // Enable sets both sides at once, each with a label and a delegate.
        bar.Enable("VOLVER", () => clicks.Add("left"), "CORRER", () => clicks.Add("right"));
        bar.WriteMessage("HOLA");
        bar.LeftClick();
        bar.RightClick();
        Assert.Equal(new[] { "left", "right" }, clicks);
        Assert.Equal(new[] { "VOLVER", "CORRER", "HOLA" }, new[] { bar.leftLabel.text, bar.rightLabel.text, bar.centerLabel.text });
        Assert.True(bar.isLeftEnabled() && bar.rightButton.gameObject.activeSelf);

        // EnableRight with a null delegate leaves the right side disabled and its button hidden,
        // so the RightClick after it adds nothing.
        bar.EnableRight("X", null);
        bar.RightClick();
        Assert.False(bar.isRightEnabled() || bar.rightButton.gameObject.activeSelf);
        // After Disable the left click adds nothing either, so the count stays at 2, and the left
        // and centre labels are cleared.
        bar.Disable();
        bar.LeftClick();
        Assert.Equal(2, clicks.Count);
        Assert.Equal(new[] { "", "" }, new[] { bar.leftLabel.text, bar.centerLabel.text });
        // SetVisible switches the CanvasGroup alpha between 0 and 1.
        bar.SetVisible(false);
        Assert.Equal(0, bar.GetComponent<CanvasGroup>().alpha);
        bar.SetVisible(true);
        Assert.Equal(1, bar.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void Menu_ChoosesALevelChallengeOrEventAndGoesToTheRace()
    {
        Content.Register();
        MenuManager menu = NewMenu();
        Host.EndScene();
        Host.Frame();
        // Two events, with ids 8 and 9, sit at indices 0 and 1; the event chosen later is picked
        // by index, not by id.
        GameManager.EventsMultiplayers.Add(new EventMultiplayer(8, "", "", true, false, 2, StageType.BALCARCE, CircuitType.JUNIN__1, 0, 0, true));
        GameManager.EventsMultiplayers.Add(new EventMultiplayer(9, "", "", true, false, 2, StageType.BALCARCE, CircuitType.JUNIN__1, 0, 0, true));
        Assert.Same(menu, MenuManager.GetInstance());

        var race = new List<object>();
        // Each choice is recorded as Level followed by Desafio: level "42" gives "42" and -1, so
        // "42-1". Challenge "3" gives "3" and 3, so "33", and event 1 gives "1" and -2, so "1-2".
        menu.SeleccionarNivel(new GameObject("42"));
        race.Add(PlayerPrefs.GetString("Level") + PlayerPrefs.GetInt("Desafio"));
        // IrACarrera after each choice sets RaceInstance to CLASIFICACION, CHALLENGE or EVENT in
        // turn and requests "4 Race".
        menu.IrACarrera();
        race.Add(GameManager.RaceInstance);
        menu.SeleccionarDesafio(new GameObject("3"));
        race.Add(PlayerPrefs.GetString("Level") + PlayerPrefs.GetInt("Desafio"));
        menu.IrACarrera();
        race.Add(GameManager.RaceInstance);
        menu.SeleccionarEvento(1);
        race.Add(PlayerPrefs.GetString("Level") + PlayerPrefs.GetInt("Desafio"));
        menu.IrACarrera();
        race.Add(GameManager.RaceInstance);
        Assert.Equal(new object[] { "42-1", RaceInstanceType.CLASIFICACION, "33", RaceInstanceType.CHALLENGE, "1-2", RaceInstanceType.EVENT }, race);
        Assert.Equal("4 Race", Host.RequestedScene);
        // The stored Level "1" indexes EventsMultiplayers, so it selects the event with id 9.
        Assert.Equal(9, GameManager.EventsMultiplayers[int.Parse(PlayerPrefs.GetString("Level"))].IdEvento);
    }

    [Fact]
    public void GameSetup_RegistersOnceAndAutoSetupSetsDifficultyAndTimes()
    {
        GameSetup first = Content.Register();
        Host.EndScene();
        Host.BeginScene();
        // A second GameSetup, in a new scene and with its own one-level list, is added together
        // with an AutoSetup.
        GameObject again = new GameObject("GameSetup");
        GameSetup second = again.AddComponent<GameSetup>();
        second.levels = new[] { new Level { id = 1 } };
        again.AddComponent<AutoSetup>();
        Host.EndScene();
        Host.Frame();
        // GameManager still holds the first setup's levels and skins, so the second one did not
        // register in its place.
        Assert.Same(first.levels, GameManager.Levels);
        Assert.Same(first.skins, GameManager.Skins);
        // AutoSetup sets Screen.sleepTimeout to -1, the value of SleepTimeout.NeverSleep, and
        // fills level 1's difficulty and best and worst times with -20, 90 and 91.
        Assert.Equal(-1, Screen.sleepTimeout);
        Assert.Equal(new[] { -20f, 90f, 91f }, new[] { second.levels[0].dificultad, second.levels[0].bestClasificationTime, second.levels[0].worseClasificationTime });
    }
}
