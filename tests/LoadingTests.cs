/*
 * Drives the "1 Loading" scene against a local package server. It checks which text the
 * LoadingManager shows, which packages it fetches and which scene it asks for next. RunLoading
 * rebuilds the scene on every call and records each change of the main text until the manager
 * requests a scene or shows the error panel. That lets one test call it several times against the
 * same server and save folder. The download test edits the served folder between runs, and the
 * offline test switches the server's Down and Code to reach the error panel and the retry and quit
 * paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : GameTest
{
    /// <summary>
    /// Reassigned by every RunLoading call, so after a run it refers to the manager of the most
    /// recent scene; tests read its panel and labels from here.
    /// </summary>
    LoadingManager loading;

    /// <summary>The server stand-in at the address the game reads from its settings.</summary>
    static Server StartServer(string packages) { return new Server(new WebServiceManager().Url, packages).Start(); }

    /// <summary>The "1 Loading" scene as it is held (see example/); the texts it shows until it asks for a scene or drops the error panel.</summary>
    List<string> RunLoading(System.Action everyFrame = null)
    {
        // Reset takes saveFolder, and what earlier runs stored there is what later runs in the
        // same test find.
        Host.Reset(saveFolder);
        Host.LoadScene("1 Loading");
        Host.BeginScene();
        loading = Add<LoadingManager>("LoadingManager");
        loading.mainText = Add<Text>("MainText");
        loading.textAtencion = Add<Text>("TextAtencion");
        // TextAtencion starts inactive, as does ErrorPanel further down.
        loading.textAtencion.gameObject.SetActive(false);
        loading.slider = Add<Image>("Slider");
        GameObject panel = new GameObject("ErrorPanel");
        // The Animator goes on before Panel because the offline test reads its state "PanelDown"
        // once the panel drops.
        panel.AddComponent<Animator>();
        loading.errorPanel = panel.AddComponent<Panel>();
        loading.errorLabel = Add<Text>("ErrorLabel", loading.errorPanel);
        // The panel starts inactive, so panel.activeSelf in the stop condition only turns true
        // when the manager shows it.
        panel.SetActive(false);
        Host.EndScene();
        var shown = new List<string>();
        // The assert fails the test if neither a scene request nor the error panel happens within
        // the limit of 60 passed to RunUntil.
        Assert.True(Host.RunUntil(() =>
        {
            // Each frame also sleeps a millisecond, so the loop waits in real time and not only in
            // frames.
            Thread.Sleep(1);
            // The hook runs before the text is read; the offline test uses it to delete a file as
            // soon as "DESCARGANDO ARCHIVOS" appears.
            everyFrame?.Invoke();
            // A text is added only when it differs from the last one recorded, so a text held for
            // many frames appears once: A, A, B, A records A, B, A.
            if (shown.LastOrDefault() != loading.mainText.text) shown.Add(loading.mainText.text);
            return Host.RequestedScene != null || panel.activeSelf;
        }, 60));
        return shown;
    }

    [Fact]
    public void DownloadsNewOrChangedPackagesThenGoesOn()
    {
        // The served folder holds two packages, one as raw bytes and one as text, and later steps
        // edit the text one.
        string dir = Directory.CreateDirectory(Path.Combine(saveFolder, "server")).FullName;
        File.WriteAllBytes(Path.Combine(dir, "autos.dat"), new byte[] { 1, 2, 3 });
        File.WriteAllText(Path.Combine(dir, "pistas.dat"), "pistas v1");
        using (Server server = StartServer(dir))
        {
            List<string> shown = RunLoading();
            // Only the per-file progress texts are compared, and both packages must be counted out
            // of 2, in order.
            Assert.Equal(new[] { "DESCARGANDO ARCHIVO 1/2", "DESCARGANDO ARCHIVO 2/2" }, shown.Where(t => t.StartsWith("DESCARGANDO ARCHIVO ")));
            Assert.Equal("2 Create User", Host.RequestedScene);
            Assert.True(StorageManager.IsAllFilesDownload());
            foreach (string file in Directory.GetFiles(dir))
            {
                // The package is named by the file name with its extension, while LoadPackage
                // below takes the name without it.
                Package package = new Package(Path.GetFileName(file), null, null);
                Assert.True(StorageManager.Exists(package));
                // The stored checksum must equal Server.Checksum of the served bytes.
                Assert.Equal(Server.Checksum(File.ReadAllBytes(file)), StorageManager.CheckSumFromFileData(package));
                Assert.Equal(File.ReadAllBytes(file), StorageManager.LoadPackage(Path.GetFileNameWithoutExtension(file), false));
            }

            // With a saved player the next run goes to "3 Menu" instead of "2 Create User". Player
            // is cleared so the name and level checks pass only if that run loads the player back.
            Content.NewPlayer(20);
            GameManager.SaveUser();
            GameManager.Player = null;
            // Calls are cleared so the checks count only this run's requests; no GET means no
            // package was fetched again.
            server.Calls.Clear();
            shown = RunLoading();
            Assert.Contains("NO SE ENCONTRARON ARCHIVOS NUEVOS", shown);
            Assert.Equal("3 Menu", Host.RequestedScene);
            Assert.Equal("Juan", GameManager.Player.Name);
            Assert.Equal(20, GameManager.Player.FinishedLevels);
            Assert.DoesNotContain(server.Calls, c => c.StartsWith("GET"));

            // Only pistas.dat changes, so this run makes exactly one GET and shows progress 1/1.
            File.WriteAllText(Path.Combine(dir, "pistas.dat"), "pistas v2");
            server.Calls.Clear();
            shown = RunLoading();
            Assert.Contains("DESCARGANDO ARCHIVO 1/1", shown);
            Assert.Equal(new[] { "GET pistas.dat" }, server.Calls.Where(c => c.StartsWith("GET")));
            Assert.Equal("3 Menu", Host.RequestedScene);
            Assert.Equal("pistas v2", Encoding.UTF8.GetString(StorageManager.LoadPackage("pistas", false)));
        }
    }

    [Fact]
    public void OfflineDropsTheErrorPanelUnlessAllFilesWereDownloaded()
    {
        using (Server server = StartServer(saveFolder))
        {
            // The first pass sets Down with Code 0 and the second clears Down with Code 1. Both
            // must end on the error panel, with no scene requested and the game offline.
            foreach (bool down in new[] { true, false })
            {
                server.Down = down;
                server.Code = down ? 0 : 1;
                RunLoading();
                Assert.Null(Host.RequestedScene);
                Assert.False(GameManager.IsOnLine);
                Assert.True(loading.errorPanel.gameObject.activeSelf);
                Assert.True(loading.errorPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PanelDown"));
                Assert.StartsWith("Error de conexion", loading.errorLabel.text);
                // One pass uses Retry and Quit and the other Reintentar and Salir; both pairs must
                // request "1 Loading" again and a quit.
                if (down) { loading.Retry(); loading.Quit(); } else { loading.Reintentar(); loading.Salir(); }
                Assert.Equal("1 Loading", Host.RequestedScene);
                Assert.True(Host.QuitRequested);
            }

            // A file listed and then gone from the server: the files are not all downloaded.
            string autos = Path.Combine(saveFolder, "autos.dat");
            // The file is served when the list is read, but the everyFrame hook deletes it once
            // "DESCARGANDO ARCHIVOS" shows, so it is gone when fetched.
            File.WriteAllText(autos, "autos");
            server.Down = false;
            server.Code = 0;
            RunLoading(() => { if (loading.mainText.text == "DESCARGANDO ARCHIVOS") File.Delete(autos); });
            // The run still goes on to "2 Create User" but leaves the all-files-downloaded flag
            // unset.
            Assert.Equal("2 Create User", Host.RequestedScene);
            Assert.False(StorageManager.IsAllFilesDownload());

            // Once the flag is set, both failure modes skip the error panel and go to "2 Create
            // User", since no player is saved.
            StorageManager.SetAllFilesDownload();
            foreach (bool down in new[] { true, false })
            {
                server.Down = down;
                server.Code = down ? 0 : 1;
                RunLoading();
                Assert.Equal("2 Create User", Host.RequestedScene);
                Assert.False(loading.errorPanel.gameObject.activeSelf);
            }
        }
    }
}
