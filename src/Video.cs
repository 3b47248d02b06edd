/*
 * On Start, loads the "1 Loading" scene in the background and allows it to activate only after
 * eight seconds.
 */
using UnityEngine;

public class Video : MonoBehaviour
{
    AsyncOperation asyncOperation;

    void Start () 
	{
        asyncOperation = Application.LoadLevelAsync("1 Loading");
        asyncOperation.allowSceneActivation = false;

        Invoke("Load", 8f);
    }

    void Load()
    {
        asyncOperation.allowSceneActivation = true;
    }
}
