/*
 * Checks the server on startup and downloads changed data files before going on to user creation
 * or the menu. Start pings synchronously, and an OK reply leads to a synchronous request for the
 * file list. Each listed file is turned into a Package, and a coroutine compares checksums one per
 * frame to keep those missing or changed. Update then reads shared flags: isCheckFiles decides
 * whether anything must be fetched, and isDonwload moves through finalPackages one file at a time.
 * Offline, play goes on only if every file was downloaded before; otherwise an error panel offers
 * a retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class LoadingManager : MonoBehaviour {

    public Text mainText;
    public Text textAtencion;
    public Image slider;

    public Panel errorPanel;
    public Text errorLabel;

    // CHECK SUM
    private List<Package> packages;

    // DESCARGANDO
    List<Package> finalPackages;
    private bool isDonwload;
    private Package actualPackage;
    private int totalFiles;
    private int actualFile;
    bool isCheckFiles;

    void Start() {
        try {
            WebServiceManager webService = new WebServiceManager();
            // An exception, for example from an unreachable server, lands in the catch below,
            // which takes the same offline path as a non-OK reply.
            ConexionVerificada(webService.pingToServer());
        }
        catch (Exception e) {
            Debug.LogError(e.Message);
            GameManager.IsOnLine = false;

            if (StorageManager.IsAllFilesDownload())
                StartCoroutine(NextLevel());
            else {
                errorLabel.text = "Error de conexion...\n\nLo sentimos, pero para poder jugar al QUATELIN Racing, debera descargarse los archivos necesarios.\n\nVuelva a intentarlo cuando este conectado a internet.\n\nGracias.";
                errorPanel.Down();
            }
        }
    }

    public void Quit() {
        Application.Quit();
    }

    public void Retry() {
        // Reloading the current scene starts the whole check over from the ping.
        Application.LoadLevel(Application.loadedLevel);
    }

    #region PING
    void PingToServerResponse(object sender, pingToServerCompletedEventArgs e) { ConexionVerificada(e.Result); }

    void ConexionVerificada(string response) {
        JSONNode node = JSON.Parse(response);

        // A "codigoRespuesta" of OK means the server is up. Any other code leads to the same
        // offline handling as Start's catch.
        if ((ServerResponseCode)int.Parse(node["codigoRespuesta"]) == ServerResponseCode.OK) {
            GameManager.IsOnLine = true;
            WebServiceManager webService = new WebServiceManager();
            webService.getFilesToDownloadCompleted += new getFilesToDownloadCompletedEventHandler(getFilesToDownloadCompleted);
            // Takes the list synchronously and parses it straight away; the completed event
            // handler leads to the same parser.
            response = webService.getFilesToDownload(2, true);
            ObtenerListadoDeArchivosResponse(response);
        }
        else {
            GameManager.IsOnLine = false;

            if (StorageManager.IsAllFilesDownload())
                StartCoroutine(NextLevel());
            else {
                errorLabel.text = "Error de conexion...\n\nLo sentimos, pero para poder jugar al QUATELIN Racing, debera descargarse los archivos necesarios.\n\nVuelva a intentarlo cuando este conectado a internet.\n\nGracias.";
                errorPanel.Down();
            }
        }
    }
    #endregion

    IEnumerator NextLevel()
    {
        yield return 0;
        // After one frame and a 2 second pause, it opens user creation when no saved user exists;
        // otherwise it loads the user and opens the menu.
        if (!StorageManager.ExistUserData())
        {
            yield return new WaitForSeconds(2);
            Application.LoadLevel("2 Create User");
        }
        else
        {
            yield return new WaitForSeconds(2);
            StorageManager.LoadUserData();
            Application.LoadLevel("3 Menu");
        }
    }

    void Update()
    {
        if(isDonwload)
        {
            if(actualPackage == null)
            {
                // When the counter reaches totalFiles, actualPackage stays null and Update does
                // nothing more, so NextLevel runs once.
                if (actualFile != totalFiles)
                {
                    actualPackage = finalPackages[actualFile];
                    // Shows a one-based count, for example "2/5" while index 1 of 5 packages
                    // downloads.
                    mainText.text = "DESCARGANDO ARCHIVO " + (actualFile + 1).ToString() + "/" + totalFiles.ToString();
                    StartCoroutine(actualPackage.Donwload());
                }
            }
            else
            {
                slider.fillAmount = actualPackage.GetProgress();

                // A failed package also counts as done, so one error does not stall the queue. All
                // files are marked downloaded when the counter reaches the total and none failed.
                if(actualPackage.FinishToSave())
                {
                    actualPackage = null;
                    actualFile++;

                    if(actualFile == totalFiles)
                    {
                        if (!finalPackages.Exists(p => p.Error))
                            StorageManager.SetAllFilesDownload();
                        StartCoroutine(NextLevel());
                    }
                }
            }
        }
        else if(isCheckFiles)
        {
            // Runs once, since the flag is cleared below.
            if(packages.Count == 0)
            {
                mainText.text = "NO SE ENCONTRARON ARCHIVOS NUEVOS";
                StartCoroutine(NextLevel());
            }
            else
            {
                mainText.text = "DESCARGANDO ARCHIVOS";
                textAtencion.gameObject.SetActive(true);
                DescargarArchivos();
            }

            isCheckFiles = false;
        }
    }

    /// <summary>
    /// Returns true when every package has finished saving, and also for an empty list; it stops at
    /// the first unfinished one.
    /// </summary>
    bool VerificarArchivosGuardados()
    {
        // *** VERIFICO SI HAY QUE RE DESCARGAR ***
        bool fileState = true;

        foreach (Package package in packages)
        {
            if (!package.FinishToSave())
            {
                fileState = false;
                break;
            }
        }

        return fileState;
    }

    bool VerificarCantidadDeArchivos()
    {
        mainText.text = "VERIFICANDO ARCHIVOS GUARDADOS";
        Sleep(3);

        // A null package list counts as zero files, so any number of stored files passes the
        // check.
        int saveFiles = StorageManager.GetFilesCount();
        int packFiles = 0;
        if (packages != null)
            packFiles = packages.Count;

        if (saveFiles >= packFiles)
            return true;
        else
            return false;
    }

    #region Listado de Archivos
    public void getFilesToDownloadCompleted(object sender, getFilesToDownloadCompletedEventArgs e) { ObtenerListadoDeArchivosResponse(e.Result); }
    void ObtenerListadoDeArchivosResponse(string response) {
        List<Package> list = new List<Package>();

        JSONNode node = JSON.Parse(response);
        for (int i = 0; i < node["listaArchivos"].Count; i++)
            list.Add(new Package(node["listaArchivos"][i]["descripcion"] + ".dat", node["listaArchivos"][i]["url"], node["listaArchivos"][i]["version"]));

        StartCoroutine(EncontrarPosiblesDescargas(list));
    }
    #endregion

    IEnumerator EncontrarPosiblesDescargas(List<Package> _packages)
    {
        yield return 0;
        List<Package> listaTemp = new List<Package>();
        // With 4 packages each step adds 0.25. For an empty list the division gives float infinity
        // but the loop never runs, so packages ends empty and Update reports that no new files
        // were found.
        float part = 1.0f / _packages.Count;
        slider.fillAmount = 0;
        foreach (Package package in _packages)
        {
            string checkSum = StorageManager.CheckSumFromFileData(package);

            // A null checksum means the file is not stored yet, so it is queued.
            if (checkSum == null)
            {
                listaTemp.Add(package);
            }
            else
            {
                // A stored file whose checksum differs from the server's is queued for download
                // again.
                if (checkSum != package.CheckSum)
                {
                    listaTemp.Add(package);
                }
            }

            slider.fillAmount += part;
            yield return 0;
        }

        packages = listaTemp;
        // Publishing the list before raising the flag lets Update read a complete result on its
        // next frame.
        isCheckFiles = true;
    }

    public void Reintentar()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Salir()
    {
        Application.Quit();
    }

    void DescargarArchivos()
    {
        // Setting isDonwload makes Update skip the isCheckFiles branch from now on; finalPackages
        // is the same list object as packages.
        isDonwload = true;
        slider.fillAmount = 0;

        totalFiles = packages.Count;
        actualFile = 0;
        finalPackages = packages;
    }

    IEnumerator Sleep(float time)
    {
        yield return new WaitForSeconds(time);
    }
}

/// <summary>
/// Loads the "1 Loading" scene as soon as its own scene starts.
/// </summary>
public class Preloading : MonoBehaviour
{
    void Start()
    {
        Application.LoadLevel("1 Loading");
    }
}
