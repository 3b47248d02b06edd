using System;
using System.Configuration;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part for the "1 Loading" scene. It starts the game server's stand-in,
/// builds the scene's objects as the scene holds them, runs frames and prints the loading text as
/// it changes, then the scene the game asks for next.
/// </summary>
public static class Program
{
    public static int Main()
    {
        string save = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "save");
        Directory.CreateDirectory(save);
        Host.Reset(Path.GetFullPath(save));
        Host.LoadScene("1 Loading");

        using (new GameServer.Server(ConfigurationManager.AppSettings["WebServiceManager"]).Start())
        {
            Host.BeginScene();
            LoadingManager loading = new GameObject("LoadingManager").AddComponent<LoadingManager>();
            loading.mainText = new GameObject("MainText").AddComponent<Text>();
            loading.textAtencion = new GameObject("TextAtencion").AddComponent<Text>();
            loading.textAtencion.gameObject.SetActive(false);
            loading.slider = new GameObject("Slider").AddComponent<Image>();
            GameObject panel = new GameObject("ErrorPanel");
            panel.AddComponent<Animator>();
            loading.errorPanel = panel.AddComponent<Panel>();
            loading.errorLabel = new GameObject("ErrorLabel").AddComponent<Text>();
            loading.errorLabel.transform.SetParent(panel.transform);
            panel.SetActive(false);
            Host.EndScene();

            string shown = null;
            Host.RunUntil(() =>
            {
                if (loading.mainText.text != shown && loading.mainText.text != "") Console.WriteLine(shown = loading.mainText.text);
                return Host.RequestedScene != null || panel.activeSelf;
            }, 60);

            if (panel.activeSelf) Console.WriteLine(loading.errorLabel.text);
            Console.WriteLine("Next scene: " + (Host.RequestedScene ?? "none"));
        }
        return 0;
    }
}
