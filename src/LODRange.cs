/*
 * Serializable record pairing a distance with game objects, renderers and a visibility flag.
 */
using UnityEngine;
using System;

[Serializable]
public class LODRange
{
    public float distance;
    public GameObject[] gameObjectItems;
    public Renderer[] rendererItems;
    public bool visible;
}
