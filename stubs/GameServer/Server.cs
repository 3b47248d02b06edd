// Stands in for the game's SOAP web service (the endpoint WebServiceManager calls) and for the web host
// of its package files: a plain HttpListener on a loopback address, keeping everything in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GameServer
{
    /// <summary>A coupon: what it pays and the code it answers (0 usable, 5 not enabled, 6 not available).</summary>
    public class Coupon
    {
        public int Cash, Gold, State;
        public readonly HashSet<long> UsedBy = new HashSet<long>();
    }

    /// <summary>A multiplayer event as getEvents lists it (fields named as the answer's keys).</summary>
    public class ServerEvent
    {
        public int IdEvento, Vueltas, Etapa, Circuito, CostoOro, CostoCredito;
        public string Premio, Imagen;
        public bool UnaVuelta, UsarIA, Habilitado;
    }

    public class Server : IDisposable
    {
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/", Ns = "http://ws.tc15.studio.example/";
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };
        HttpListener listener;

        /// <summary>The listener's prefix: the given address up to its last '/'. Packages are served under Prefix + "packages/".</summary>
        public readonly string Prefix, PackageFolder;
        /// <summary>Down: every request is dropped. Code not 0: every operation answers only that codigoRespuesta.</summary>
        public volatile bool Down;
        public volatile int Code;

        public readonly Dictionary<string, Coupon> Coupons = new Dictionary<string, Coupon>();
        public readonly List<ServerEvent> Events = new List<ServerEvent>();
        public readonly List<(long Circuit, long Pilot, double Time)> Records = new List<(long, long, double)>();
        public readonly List<(long Challenge, string FacebookId, double Time)> Challenges = new List<(long, string, double)>();
        public readonly List<(long Pilot, long Event, double Time, int Car)> EventTimes = new List<(long, long, double, int)>();
        public readonly Dictionary<long, (string FacebookId, int Credits, int Golds)> Data = new Dictionary<long, (string, int, int)>();
        /// <summary>Operations answered and files served ("GET name"), in order.</summary>
        public readonly List<string> Calls = new List<string>();

        /// <param name="url">The service address (e.g. the "WebServiceManager" app setting) or a prefix ending in '/'.</param>
        /// <param name="packageFolder">Files listed by getFilesToDownload; by default "packages" in the program's folder.</param>
        public Server(string url, string packageFolder = null)
        {
            Prefix = url.Substring(0, url.LastIndexOf('/') + 1);
            PackageFolder = packageFolder ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages");
        }

        public Server Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            listener.Start();
            var l = listener;
            new Thread(() => Loop(l)) { IsBackground = true }.Start();
            return this;
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        public void Dispose() { Stop(); }

        void Loop(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = l.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(c));
            }
        }

        void Handle(HttpListenerContext c)
        {
            try
            {
                if (Down) { c.Response.Abort(); return; }
                byte[] body;
                if (c.Request.HttpMethod == "GET")
                {
                    string name = Uri.UnescapeDataString(c.Request.Url.AbsolutePath.Substring(c.Request.Url.AbsolutePath.LastIndexOf('/') + 1));
                    string path = Path.Combine(PackageFolder, name);
                    if (!c.Request.Url.AbsolutePath.Contains("/packages/") || !File.Exists(path)) { c.Response.StatusCode = 404; c.Response.Close(); return; }
                    lock (this) Calls.Add("GET " + name);
                    body = File.ReadAllBytes(path);
                    c.Response.ContentType = "application/octet-stream";
                }
                else
                {
                    XElement op = XDocument.Load(c.Request.InputStream).Root.Element(XName.Get("Body", Soap)).Elements().First();
                    Dictionary<string, string> args = op.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
                    string json;
                    lock (this) { Calls.Add(op.Name.LocalName); json = Answer(op.Name.LocalName, args); }
                    var answer = new XElement(XName.Get("Envelope", Soap), new XAttribute(XNamespace.Xmlns + "S", Soap),
                        new XElement(XName.Get("Body", Soap), new XElement(XName.Get(op.Name.LocalName + "Response", Ns), new XAttribute(XNamespace.Xmlns + "ns2", Ns),
                            new XElement("return", json))));
                    body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + answer.ToString(SaveOptions.DisableFormatting));
                    c.Response.ContentType = "text/xml; charset=utf-8";
                }
                c.Response.ContentLength64 = body.Length;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                try { c.Response.Abort(); } catch { }
            }
        }

        static string Json(object o) { return JsonConvert.SerializeObject(o, JsonSettings); }

        /// <summary>SHA-256 of the bytes as uppercase hex without dashes, the form of EncryptManager.GetChecksum.</summary>
        public static string Checksum(byte[] bytes)
        {
            using (var sha = SHA256.Create()) return BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", "");
        }

        string Answer(string op, Dictionary<string, string> a)
        {
            if (Code != 0) return Json(new { codigoRespuesta = Code });
            Func<string, string> s = k => a.TryGetValue(k, out string v) ? v : null;
            Func<string, long> n = k => s(k) == null ? 0 : XmlConvert.ToInt64(s(k));
            Func<string, double> d = k => s(k) == null ? 0 : XmlConvert.ToDouble(s(k));
            var ok = new { codigoRespuesta = 0 };
            switch (op)
            {
                case "pingToServer": return Json(ok);
                case "getFilesToDownload":
                    return Json(new
                    {
                        codigoRespuesta = 0,
                        listaArchivos = Directory.GetFiles(PackageFolder).OrderBy(f => f, StringComparer.Ordinal).Select(f => new
                        {
                            descripcion = Path.GetFileNameWithoutExtension(f),
                            url = Prefix + "packages/" + Uri.EscapeDataString(Path.GetFileName(f)),
                            version = Checksum(File.ReadAllBytes(f))
                        })
                    });
                case "useCoupon":
                    Coupon coupon;
                    if (!Coupons.TryGetValue(s("couponCode") ?? "", out coupon)) return Json(new { codigoRespuesta = 4 });
                    if (coupon.State != 0) return Json(new { codigoRespuesta = coupon.State });
                    if (!coupon.UsedBy.Add(n("pilotID"))) return Json(new { codigoRespuesta = 3 });
                    return Json(new { codigoRespuesta = 0, cantidadCash = coupon.Cash, cantidadGold = coupon.Gold });
                case "setRecord":
                    Records.Add((n("id_circuit"), n("id_pilot"), d("time_lap")));
                    return Json(ok);
                case "setChallenge":
                    Challenges.Add((n("number_challenge"), s("id_facebook"), d("time_lap")));
                    return Json(ok);
                case "setEventTime":
                    // The caller shows the answer as it comes, so it is the bare position (1 = fastest).
                    long ev = n("eventID");
                    double time = d("time");
                    EventTimes.Add((n("pilotID"), ev, time, (int)n("carID")));
                    return (1 + EventTimes.Count(t => t.Event == ev && t.Time < time)).ToString();
                case "getEventTimes":
                    return Json(new { codigoRespuesta = 0, listaTiempos = EventTimes.Where(t => t.Event == n("eventID")).OrderBy(t => t.Time).Select(t => new { pilotID = t.Pilot, tiempo = t.Time, carID = t.Car }) });
                case "setData":
                    Data[n("pilotID")] = (s("facebookID"), (int)n("credits"), (int)n("golds"));
                    return Json(ok);
                case "getData":
                    (string FacebookId, int Credits, int Golds) p;
                    if (!Data.TryGetValue(n("pilotID"), out p)) return Json(new { codigoRespuesta = 1 });
                    return Json(new { codigoRespuesta = 0, pilotID = n("pilotID"), facebookID = p.FacebookId, credits = p.Credits, golds = p.Golds });
                case "getEvents": return Json(new { codigoRespuesta = 0, listaEventos = Events });
                case "getTimeFriends":
                    var ids = (s("friends_facebook_ids") ?? "").Split(new[] { ',', ';', ' ', '[', ']', '"' }, StringSplitOptions.RemoveEmptyEntries);
                    return Json(new { codigoRespuesta = 0, listaTiempos = Challenges.Where(t => ids.Contains(t.FacebookId)).Select(t => new { facebookID = t.FacebookId, idDesafio = t.Challenge, tiempo = t.Time }) });
                default: throw new InvalidOperationException("unknown operation " + op);
            }
        }
    }
}
