/*
 * Builds a shop screen by hand and checks its prices, purchase payouts, open and close animations
 * and coupon redemption. Shop optionally starts a new billing run and profile, adds the components
 * ShopManager uses, then ends the scene and runs one frame. Results are read back through
 * StorageManager.LoadUserData.
 */
using System.Linq;
using GameServer;
using Unibill;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop (billing stand-in, coupons through the server stand-in).
public class ShopTests : GameTest
{
    static ShopManager Shop(bool newRun = true)
    {
        if (newRun)
        {
            // Passing false keeps the earlier shop's billing state and profile, which the second
            // test needs.
            Unibiller.Reset();
            Content.NewPlayer();
        }
        var shop = Add<ShopManager>("Shop");
        shop.gameObject.AddComponent<Panel>();
        shop.gameObject.AddComponent<Animator>();
        shop.codeText = Add<InputField>("Code", shop);
        shop.prices = Enumerable.Range(0, 9).Select(i => Add<Text>("Price" + i, shop)).ToArray();
        Host.EndScene();
        Host.Frame();
        return shop;
    }

    static bool In(Component c, string state) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }

    [Fact]
    public void ShopShowsPricesPaysOnlyCompletedPurchasesOpensAndCloses()
    {
        ShopManager shop = Shop();
        Assert.Equal(new[] { "$0.99", "$1.99", "$2.99", "$1.49", "$3.49", "$4.99", "$2.49", "$4.49", "$6.99" }, shop.prices.Select(p => p.text));

        // Starting a purchase pays nothing, so credits stay at 30000 until the purchase completes.
        shop.Buy("cash3");
        Assert.Equal("cash3", Unibiller.LastPurchaseAttempt.Id);
        Assert.Equal(30000, GameManager.Player.Credits);

        Unibiller.CompletePurchaseForTest("combo2");
        StorageManager.LoadUserData();
        // combo2 adds 4000 credits and 5 gold, taking gold from 3 to 8.
        Assert.Equal(34000, GameManager.Player.Credits);
        Assert.Equal(8, GameManager.Player.Gold);

        var box = Add<Panel>("Box");
        box.gameObject.AddComponent<Animator>();
        box.gameObject.SetActive(false);
        shop.codeText.text = "ABC";
        // DownShop clears the code and brings the shop down. Closing lifts it and brings the
        // handed panel back, and 1.1 s later the shop is hidden.
        shop.DownShop(box.gameObject);
        Assert.Equal("", shop.codeText.text);
        Assert.True(In(shop, "PanelDown"));
        shop.CloseShop();
        Assert.True(In(shop, "PanelUp"));
        Assert.True(box.gameObject.activeSelf);
        Assert.True(In(box, "PanelDown"));
        Host.Run(1.1f);
        Assert.False(shop.gameObject.activeSelf);

        var topBar = Add<Panel>("TopBar");
        topBar.gameObject.AddComponent<Animator>();
        shop.DownShop(topBar.gameObject);
        shop.CloseShop();
        // A panel named TopBar is handed over the same way but is not brought down on close.
        Assert.False(In(topBar, "PanelDown"));
    }

    [Fact]
    public void ShopOfAnEarlierMenuNoLongerPays()
    {
        Object.Destroy(Shop().gameObject);
        Host.Frame();
        Shop(false);
        Unibiller.CompletePurchaseForTest("cash1");
        StorageManager.LoadUserData();
        // 32000 is one payment on top of 30000, so the destroyed shop adds nothing.
        Assert.Equal(32000, GameManager.Player.Credits);
    }

    [Fact]
    public void CouponAnswersEachCodeAndNeedsConnection()
    {
        ShopManager shop = Shop();
        using (var server = ChallengeTests.StartServer())
        {
            server.Coupons["TC15A"] = new Coupon { Cash = 500, Gold = 20 };
            GameManager.IsOnLine = true;
            System.Func<string, string> redeem = code => {
                shop.codeText.text = code;
                shop.ProcesarCodigo();
                // Polls up to 500 × 10 ms for the answer to replace the code; on timeout the code
                // itself is returned.
                for (int i = 0; i < 500 && shop.codeText.text == code; i++) System.Threading.Thread.Sleep(10);
                return shop.codeText.text;
            };
            // Spaces and dots are dropped, so "TC 15.A" redeems TC15A and adds 500 credits and 20
            // gold to 30000 and 3.
            Assert.Equal("CODIGO ACEPTADO", redeem("TC 15.A"));
            StorageManager.LoadUserData();
            Assert.Equal(30500, GameManager.Player.Credits);
            Assert.Equal(23, GameManager.Player.Gold);
            Assert.Equal("CUPON YA USADO", redeem("TC15A"));
            Assert.Equal("CUPON NO ENCONTRADO", redeem("NADA"));
            Assert.Equal(30500, GameManager.Player.Credits);

            GameManager.IsOnLine = false;
            Assert.Equal("SIN CONEXION.", redeem("TC15A"));
            // Only three calls arrive, because the offline attempt never reaches the server.
            Assert.Equal(3, server.Calls.Count(c => c == "useCoupon"));
        }
    }
}
