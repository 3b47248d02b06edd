/*
 * Tests WebServiceManager against a local Server started from the WebServiceManager app setting,
 * seeding its coupons and events and then comparing each answer with an exact JSON string. The
 * first test runs the operations in order because later answers depend on earlier calls: a coupon
 * is refused once used, and getData changes after setData. It ends by changing the server's reply
 * code and then taking it down. The second test checks that the Async form raises its Completed
 * event with the same answer.
 */
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using GameServer;
using Newtonsoft.Json.Linq;
using Xunit;

// Each WebServiceManager operation, direct and Async, answered by the server stand-in at tests/App.config's address.
public class WebServiceTests
{
    /// <summary>
    /// Start() returns the server itself, so the using block can dispose it.
    /// </summary>
    static Server StartServer() { return new Server(ConfigurationSettings.AppSettings["WebServiceManager"]).Start(); }

    [Fact]
    public void EachOperationIsAnsweredByTheStandIn()
    {
        using (var server = StartServer())
        {
            // TC15 carries amounts; OFF and GONE differ only by State, which the coupon answers
            // below repeat as codigoRespuesta 5 and 6.
            server.Coupons["TC15"] = new Coupon { Cash = 500, Gold = 20 };
            server.Coupons["OFF"] = new Coupon { State = 5 };
            server.Coupons["GONE"] = new Coupon { State = 6 };
            server.Events.Add(new ServerEvent { IdEvento = 4, Premio = "Copa", Vueltas = 3, Etapa = 1, Circuito = 2, CostoOro = 5, Habilitado = true });
            var ws = new WebServiceManager();
            Assert.StartsWith("http://127.0.0.1:", ws.Url);

            Assert.Equal("{\"codigoRespuesta\":0}", ws.pingToServer());

            // The file count must match the package folder, and each version must equal the
            // checksum of the bytes fetched from that file's url.
            var files = JObject.Parse(ws.getFilesToDownload(2, true))["listaArchivos"];
            Assert.Equal(Directory.GetFiles(server.PackageFolder).Length, files.Count());
            Assert.NotEmpty(files);
            foreach (var file in files)
                Assert.Equal(EncryptManager.GetChecksum(new WebClient().DownloadData((string)file["url"])), (string)file["version"]);

            Assert.Equal("{\"codigoRespuesta\":0,\"cantidadCash\":500,\"cantidadGold\":20}", ws.useCoupon(7, true, "TC15"));
            // A second use of TC15 answers 3, so redemption is remembered, and an unknown code
            // answers 4.
            Assert.Equal("{\"codigoRespuesta\":3}", ws.useCoupon(7, true, "TC15"));
            Assert.Equal("{\"codigoRespuesta\":4}", ws.useCoupon(7, true, "NONE"));
            Assert.Equal("{\"codigoRespuesta\":5}", ws.useCoupon(7, true, "OFF"));
            Assert.Equal("{\"codigoRespuesta\":6}", ws.useCoupon(7, true, "GONE"));

            Assert.Equal("{\"codigoRespuesta\":0}", ws.setRecord(12, true, 7, true, 61.5, true));
            Assert.Equal((12L, 7L, 61.5), server.Records.Single());

            ws.setChallenge(3, true, "fb-1", 55.25, true);
            ws.setChallenge(3, true, "fb-2", 54, true);
            // Only fb-1 is returned: fb-2 is not in the query, and fb-9 never set a challenge.
            Assert.Equal("{\"codigoRespuesta\":0,\"listaTiempos\":[{\"facebookID\":\"fb-1\",\"idDesafio\":3,\"tiempo\":55.25}]}", ws.getTimeFriends("fb-1,fb-9"));

            Assert.Equal("1", ws.setEventTime(7, true, 4, true, 80, true, 2, true));
            Assert.Equal("1", ws.setEventTime(8, true, 4, true, 70, true, 1, true));
            Assert.Equal("3", ws.setEventTime(9, true, 4, true, 90, true, 1, true));
            // Times 70, 80 and 90 belong to pilots 8, 7 and 9, so the list is ordered by ascending
            // time.
            Assert.Equal(new[] { 8L, 7L, 9L }, JObject.Parse(ws.getEventTimes(4, true))["listaTiempos"].Select(t => (long)t["pilotID"]));

            var evento = JObject.Parse(ws.getEvents())["listaEventos"].Single();
            Assert.Equal(4, (int)evento["idEvento"]);
            Assert.Equal("Copa", (string)evento["premio"]);
            Assert.True((bool)evento["habilitado"]);

            Assert.Equal("{\"codigoRespuesta\":1}", ws.getData(7, true, "Ana", "Paz", "a@b.c", "fb-1", 1, true, 2, true, 0, true));
            Assert.Equal("{\"codigoRespuesta\":0}", ws.setData(7, true, "fb-1", 300, true, 40, true));
            Assert.Equal("{\"codigoRespuesta\":0,\"pilotID\":7,\"facebookID\":\"fb-1\",\"credits\":300,\"golds\":40}", ws.getData(7, true, "Ana", "Paz", "a@b.c", "fb-1", 1, true, 2, true, 0, true));

            // Code replaces the reply code, and Down makes the call throw instead of answering.
            server.Code = 2;
            Assert.Equal("{\"codigoRespuesta\":2}", ws.pingToServer());
            server.Down = true;
            Assert.ThrowsAny<System.Exception>(() => ws.pingToServer());
        }
    }

    [Fact]
    public void AsyncCallRaisesCompletedWithTheAnswer()
    {
        // Completions go to the thread pool rather than the test runner's context.
        SynchronizationContext.SetSynchronizationContext(null);
        using (var server = StartServer())
        {
            server.Coupons["TC15"] = new Coupon { Cash = 500, Gold = 20 };
            var ws = new WebServiceManager();
            string result = null;
            var done = new ManualResetEventSlim();
            // The handler is attached before the call starts, so the completion cannot be missed.
            ws.useCouponCompleted += (sender, e) => { result = e.Result; done.Set(); };
            ws.useCouponAsync(7, true, "TC15");
            // The test fails after ten seconds instead of hanging if Completed is never raised.
            Assert.True(done.Wait(10000));
            Assert.Equal("{\"codigoRespuesta\":0,\"cantidadCash\":500,\"cantidadGold\":20}", result);
        }
    }
}
