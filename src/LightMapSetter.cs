/*
 * At Start, replaces the scene's lightmaps with far and near texture pairs, matching the two
 * arrays by index.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class LightMapSetter : MonoBehaviour
{
    public Texture2D[] lightmapsFar;

    public Texture2D[] lightmapsNear;

    void Start()
    {
        InitLightmaps();
    }

    void Update () {
	
	}

    void InitLightmaps()
    {
        LightmapData[] lightMapDatas; 

        // The array length follows lightmapsFar, so lightmapsNear needs at least as many entries,
        // or indexing it throws.
        lightMapDatas = new LightmapData[lightmapsFar.Length];

        for (int i = 0; i < lightmapsFar.Length; i++)
        {
            lightMapDatas[i] = new LightmapData();
        }

        for (int i = 0; i < lightmapsFar.Length; i++)
        {
            lightMapDatas[i].lightmapFar = lightmapsFar[i];
            lightMapDatas[i].lightmapNear = lightmapsNear[i];
        }

        LightmapSettings.lightmaps = lightMapDatas;
    }

}
