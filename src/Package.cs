/*
 * Downloads one named file from a URL as a coroutine and, on success, hands the bytes to
 * StorageManager.SavePackage. Donwload must be run by a coroutine host; callers poll it through
 * GetProgress and FinishToSave and check Error for a failed download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Package
{
    private string url;
    private string name;
    private string checkSum;
    private byte[] bytes;
    private bool error;
    private WWW www;
    private bool finish;
    
    public Package(string _name, string _url, string _checkSum) {
        url = _url;
        name = _name;
        checkSum = _checkSum;
    }

    public string Url {
        get { return url; }
    }

    public string Name {
        get { return name; }
    }

    public string CheckSum {
        get { return checkSum; }
    }

    public byte[] Bytes {
        get { return bytes; }
    }

    public bool Error {
        get { return error; }
        set { error = value; }
    }

    public IEnumerator Donwload() {
        // Waits one frame before starting the request.
        yield return 0;

        www = new WWW(url);
            yield return www;

            error = false;
            // A null error means success; on failure the bytes stay null, and the error is logged
            // together with the URL.
            if (www.error == null) {
                bytes = www.bytes;
                StorageManager.SavePackage(this);
                
            }
            else {
                error = true;
                Debug.LogError("Error al descargar el archivo " + url + " - " + www.error);
            }
        www.Dispose();
        // Set after either outcome, so FinishToSave also becomes true after a failure, and Error
        // must be checked.
        finish = true;
    }

    /// <summary>
    /// Returns 0 before the request exists, the request's progress while it runs, and 1 once it has
    /// finished.
    /// </summary>
    public float GetProgress() {
        if(finish) {
            return 1;
        }
        if(www != null) {
            return www.progress;
        }
        return 0;
    }

    public bool FinishToSave() {
        return finish;
    }
}
