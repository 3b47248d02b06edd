/*
 * Tests the car selection screen, the garage box and the two box previews. Each is wired by hand,
 * woken with EndScene and driven through public methods. Plays counts an AudioSource's plays, so
 * each purchase shows which of the two sounds rang. Ready and Open read the box's bottom bar and
 * padlock buttons; Ready also asserts that the bar's parts agree. Money and item changes are
 * reloaded from storage to show they were saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Car selection, garage box, garage previews.</summary>
public class GarageTests : GameTest
{
    internal static CarSelectionManager NewCarSelection()
    {
        CarSelectionManager c = Add<CarSelectionManager>("CarSelection");
        // The four renderer slots share one array indexed by (int)CarType, and labelCost sits
        // under the unlock button.
        c.carsBodies = c.carsGlasses = c.carsBodiesReflect = c.carsGlassesReflect = Enumerable.Range(0, 4).Select(i => (Renderer)Add<MeshRenderer>("Car" + i)).ToArray();
        c.carsCamera = new GameObject("Camera");
        c.buttonUnlock = Add<Button>("ButtonUnlock");
        c.labelCost = Add<Text>("LabelCost", c.buttonUnlock);
        c.buttonSelect = Add<Button>("ButtonSelect");
        c.soundOk = Add<AudioSource>("SoundOk").gameObject;
        c.soundError = Add<AudioSource>("SoundError").gameObject;
        return c;
    }

    /// <summary>
    /// The count grows by one on each play, so the tests compare totals before and after a
    /// purchase.
    /// </summary>
    static int Plays(GameObject sound) { return sound.GetComponent<AudioSource>().playCount; }

    [Fact]
    public void CarSelection_PreviewsUnlocksAndSelectsABody()
    {
        Content.Register();
        Content.NewPlayer();
        MenuManager menu = MenuTests.NewMenu();
        CarSelectionManager c = NewCarSelection();
        Host.EndScene();
        Host.Frame();
        // The price is changed after start and is read again on each selection, which is why
        // dodge-1 later shows "FREE".
        Skin.FindSkin("tc-dodge-1").price = 0;

        // A body the player does not own shows its 5000 cost and the unlock button, and hides the
        // select button.
        c.SelectCar(new GameObject("tc-ford-5"));
        c.ChangeCamera(new GameObject("ToggleFord"));
        Host.Frame();
        Assert.Equal("FORD - 5 - Piloto FORD 5", menu.bottomBar.centerLabel.text);
        Assert.Same(Skin.FindSkin("tc-ford-5").texture, c.carsBodies[(int)CarType.FORD].material.mainTexture);
        Assert.Equal("$5000", c.labelCost.text);
        Assert.True(c.buttonUnlock.gameObject.activeSelf && !c.buttonSelect.gameObject.activeSelf);
        // UnLock takes 5000 of 30000 credits, leaving 25000, adds the body to Consumible6 and
        // plays the ok sound. Select then equips the body.
        c.UnLock();
        Assert.Equal(1, Plays(c.soundOk));
        Assert.True(!c.buttonUnlock.gameObject.activeSelf && c.buttonSelect.gameObject.activeSelf);
        c.Select();
        StorageManager.LoadUserData();
        Assert.Equal(new object[] { 25000, "tc-ford-5" }, new object[] { GameManager.Player.Credits, GameManager.Player.ChasisId });
        Assert.Contains("tc-ford-5", GameManager.Player.Consumible6);
        Host.Run(1f);
        Assert.Equal(-20f, c.carsCamera.transform.localPosition.x);

        c.SelectCar(new GameObject("tc-dodge-1"));
        Host.Frame();
        Assert.Equal("FREE", c.labelCost.text);
        // chevrolet-12 is already owned, so the screen offers select instead of unlock.
        c.SelectCar(new GameObject("tc-chevrolet-12"));
        Host.Frame();
        Assert.True(!c.buttonUnlock.gameObject.activeSelf && c.buttonSelect.gameObject.activeSelf);

        // Too few credits: the error sound and nothing changes.
        GameManager.Player.Credits = 100;
        // With only 100 credits the unlock is refused: only the error count rises, and the
        // credits, the owned list and the unlock button stay as they were.
        c.SelectCar(new GameObject("tc-torino-9"));
        Host.Frame();
        c.UnLock();
        Assert.Equal(new[] { 1, 1 }, new[] { Plays(c.soundOk), Plays(c.soundError) });
        Assert.Equal(100, GameManager.Player.Credits);
        Assert.DoesNotContain("tc-torino-9", GameManager.Player.Consumible6);
        Assert.True(c.buttonUnlock.gameObject.activeSelf);
    }

    static BoxManager NewBox()
    {
        // Animator and Panel sit on the box's object so the box goes down like a panel. Each
        // padlock sits under its category button, so Open clicks through the padlock's parent.
        BoxManager box = Add<Animator>("Box").gameObject.AddComponent<BoxManager>();
        box.gameObject.AddComponent<Panel>();
        box.bottomBar = new GameObject("BottomBarBox");
        foreach (string name in new[] { "ImageOk", "ButtonOk", "ButtonOkLifes" }) Add<Image>(name, box.bottomBar.transform);
        Add<Text>("CenterText", box.bottomBar.transform);
        box.skinLabels = Enumerable.Range(0, 4).Select(i => Add<Text>("Skins" + i)).ToArray();
        box.alertbuttons = Enumerable.Range(0, 6).Select(i => Add<Image>("Alert" + i)).ToArray();
        box.alertLabels = Enumerable.Range(0, 6).Select(i => Add<Text>("AlertText" + i)).ToArray();
        box.remainderLabels = Enumerable.Range(0, 6).Select(i => Add<Text>("Remainder" + i)).ToArray();
        box.padlocks = Enumerable.Range(0, 4).Select(i => Add<Image>("Padlock", Add<Button>("ButtonCategory" + i))).ToArray();
        box.spritePositive = new Sprite();
        box.spriteNegative = new Sprite();
        box.soundOk = Add<AudioSource>("SoundOk").gameObject;
        box.soundError = Add<AudioSource>("SoundError").gameObject;
        return box;
    }

    static bool Ready(BoxManager box)
    {
        // ButtonOk and ImageOk must always be in opposite states, and the center text must match
        // the ready state.
        bool ok = box.bottomBar.transform.Find("ButtonOk").gameObject.activeSelf;
        Assert.NotEqual(ok, box.bottomBar.transform.Find("ImageOk").gameObject.activeSelf);
        Assert.Equal(ok ? "ESTAS LISTO PARA CORRER" : "PREPARA TU AUTO PARA CORRER", box.bottomBar.transform.Find("CenterText").GetComponent<Text>().text);
        return ok;
    }

    /// <summary>
    /// The list is cleared before clicking every category button. Only clicks that go through
    /// record their index, which is how the tests see which categories are open.
    /// </summary>
    static List<int> Open(BoxManager box, List<int> clicks)
    {
        clicks.Clear();
        foreach (Image p in box.padlocks) p.transform.parent.GetComponent<Button>().Click();
        return clicks;
    }

    [Fact]
    public void Box_ShowsStockBodiesReadyBarAndPadlocks()
    {
        Content.Register();
        Content.NewPlayer();
        // A count of 3 shows as "X3", -1 shows as "∞", and 0 shows as "X0" with the negative
        // sprite.
        GameManager.Player.Consumible1 = 3;
        GameManager.Player.Consumible2 = -1;
        GameManager.Player.Consumible3 = 0;
        BoxManager box = NewBox();
        List<int> clicks = new List<int>();
        // n copies i inside each pass so each listener records its own index; capturing i itself
        // would make every click add 4.
        for (int i = 0; i < 4; i++) { int n = i; box.padlocks[i].transform.parent.GetComponent<Button>().onClick.AddPersistentListener(() => clicks.Add(n)); }
        Panel opener = CreateUserTests.NewPanel("PanelLevels");
        Host.EndScene();
        // UpdateBox reads the level and the challenge from PlayerPrefs, so both are set before it
        // runs.
        PlayerPrefs.SetString("Level", "5");
        PlayerPrefs.SetInt("Desafio", -1);
        box.DownBox(opener.gameObject);
        box.UpdateBox();
        Assert.True(CreateUserTests.IsDown(box));
        Assert.Equal(new[] { "X3", "∞", "X0", "X3", "X5", "1" }, box.alertLabels.Select(l => l.text));
        Assert.Same(box.spriteNegative, box.alertbuttons[2].sprite);
        // Each label is category, owned bodies, then total bodies; the new player owns one TC
        // body.
        Assert.Equal(new[] { "TC 1/52", "TCP 0/52", "TCM 0/52", "TCPM 0/52" }, box.skinLabels.Select(l => l.text));
        Assert.False(Ready(box));

        // Raising Consumible3 above 0 makes the box ready, and at level 5 only the first
        // category's padlock is hidden and clickable.
        GameManager.Player.Consumible3 = 2;
        box.UpdateBox();
        Assert.True(Ready(box));
        Assert.Equal(new[] { false, true, true, true }, box.padlocks.Select(p => p.gameObject.activeSelf));
        Assert.Equal(new[] { 0 }, Open(box, clicks));

        // A level of another category: the body slot is not ready and only that category opens.
        PlayerPrefs.SetString("Level", "20");
        box.UpdateBox();
        Assert.False(Ready(box));
        Assert.Equal("-", box.alertLabels[5].text);
        Assert.Equal(new[] { 1 }, Open(box, clicks));

        // A level the content does not hold: the body slot stays not ready.
        PlayerPrefs.SetString("Level", "999");
        box.UpdateBox();
        Assert.False(Ready(box));

        // With Desafio 3 and level 3 the box is ready and all four categories are open.
        PlayerPrefs.SetInt("Desafio", 3);
        PlayerPrefs.SetString("Level", "3");
        box.UpdateBox();
        Assert.True(Ready(box));
        Assert.DoesNotContain(true, box.padlocks.Select(p => p.gameObject.activeSelf));
        Assert.Equal(new[] { 0, 1, 2, 3 }, Open(box, clicks));

        // CloseBox lowers the panel passed to DownBox again and raises the box.
        box.CloseBox();
        Assert.True(CreateUserTests.IsDown(opener));
        Assert.False(CreateUserTests.IsDown(box));
    }

    [Fact]
    public void Box_BuysWithCreditsOrGoldAndRefusesShortMoney()
    {
        Content.Register();
        User p = Content.NewPlayer();
        BoxManager box = NewBox();
        Host.EndScene();
        PlayerPrefs.SetString("Level", "5");
        PlayerPrefs.SetInt("Desafio", -1);
        box.UpdateBox();

        // The object name picks item and option. "1_2" leaves Consumible1 at 3 and costs 200 of
        // 30000 credits.
        box.Buy(new GameObject("1_2"));
        Assert.Equal(new[] { 3, 29800 }, new[] { p.Consumible1, p.Credits });
        Assert.Equal("X3", box.alertLabels[0].text);
        // "2_4" needs gold, and 3 gold is not enough: the error sound plays and nothing changes.
        box.Buy(new GameObject("2_4"));
        Assert.Equal(new[] { 1, 3, 1 }, new[] { p.Consumible2, p.Gold, Plays(box.soundError) });
        // With 500 gold, "2_4" costs 400 and sets Consumible2 to -1, which shows as "∞".
        p.Gold = 500;
        box.Buy(new GameObject("2_4"));
        Assert.Equal(new[] { -1, 100 }, new[] { p.Consumible2, p.Gold });
        Assert.Equal("∞", box.alertLabels[1].text);
        // "2_1" still charges 100 credits but leaves the -1 in place. This makes three ok sounds
        // in all.
        box.Buy(new GameObject("2_1"));
        Assert.Equal(new[] { -1, 29700, 3 }, new[] { p.Consumible2, p.Credits, Plays(box.soundOk) });

        // At 50 credits "3_1" is refused: Consumible3 stays 2 and a second error sound plays.
        p.Credits = 50;
        box.Buy(new GameObject("3_1"));
        Assert.Equal(new[] { 2, 50, 2 }, new[] { p.Consumible3, p.Credits, Plays(box.soundError) });
        // The reload shows that every accepted purchase was saved and neither refused one was.
        StorageManager.LoadUserData();
        Assert.Equal(new[] { 3, -1, 2, 29700, 100 }, new[] { p.Consumible1, p.Consumible2, p.Consumible3, p.Credits, p.Gold });
    }

    [Fact]
    public void BoxPreviews_StaticFollowsTheEquippedBodyDynamicShowsOthersOfTheCategory()
    {
        Content.Register();
        Content.NewPlayer();
        BoxStaticCar still = Add<BoxStaticCar>("BoxStaticCar");
        still.cars = Enumerable.Range(0, 4).Select(i => new GameObject("Car" + i)).ToArray();
        still.chasis = Enumerable.Range(0, 4).Select(i => Add<MeshRenderer>("Chasis" + i).gameObject).ToArray();
        still.glasses = Enumerable.Range(0, 4).Select(i => Add<MeshRenderer>("Glass" + i).gameObject).ToArray();
        BoxDinamicCar moving = Add<Animator>("BoxDinamicCar").gameObject.AddComponent<BoxDinamicCar>();
        moving.cars = Enumerable.Range(0, 4).Select(i => new GameObject("Other" + i)).ToArray();
        moving.chasis = new Material((Shader)null);
        moving.glasses = new Material((Shader)null);
        moving.minTime = 0.05f;
        moving.maxTime = 0.1f;
        Host.EndScene();
        Host.Frame();
        // Only the car for the equipped body's make is shown: chevrolet-12 at index 0, with that
        // body's texture.
        Assert.Equal(new[] { true, false, false, false }, still.cars.Select(c => c.activeSelf));
        Assert.Same(Skin.FindSkin("tc-chevrolet-12").texture, still.chasis[0].GetComponent<MeshRenderer>().material.mainTexture);

        // A new ChasisId is picked up on the next frame and switches the preview to index 3 with
        // the torino-3 texture.
        GameManager.Player.ChasisId = "tc-torino-3";
        Host.Frame();
        Assert.Equal(new[] { false, false, false, true }, still.cars.Select(c => c.activeSelf));
        Assert.Same(Skin.FindSkin("tc-torino-3").texture, still.glasses[3].GetComponent<MeshRenderer>().material.mainTexture);

        HashSet<Skin> shown = new HashSet<Skin>();
        // The check always returns false, so RunUntil runs to its limit of 20. Each time a known
        // body is on show, only the car of that body's make may be active.
        Host.RunUntil(() => {
            Skin s = GameManager.Skins.FirstOrDefault(k => k.texture == moving.chasis.mainTexture);
            if (s != null) { shown.Add(s); Assert.Equal(new[] { (int)s.carType }, Enumerable.Range(0, 4).Where(i => moving.cars[i].activeSelf)); }
            return false;
        }, 20);
        // With swaps every 0.05 to 0.1, more than 20 distinct bodies appear. Each is enabled, in
        // category TC, and not the equipped one.
        Assert.True(shown.Count > 20);
        Assert.All(shown, s => Assert.True(s.enable && s.category == CategoryType.TC && s.id != "tc-torino-3"));
        Assert.True(moving.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BoxDinamicCar"));
    }
}
