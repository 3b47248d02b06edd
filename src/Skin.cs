/*
 * Describes a car skin with its car type, category, pilot number and name, texture, price and
 * enabled flag. FindSkin returns the first entry in GameManager.Skins whose string id equals the
 * given one, or null.
 */
using System;
using UnityEngine;

[Serializable]
public class Skin
{
    public string id;
    public CarType carType;
    public CategoryType category;
    public string pilotNumber;
    public string pilotName;
    public Texture2D texture;
    public int price;
    public bool enable;

    public Skin() { }

    public static Skin FindSkin(string skinId) {
        foreach (Skin skin in GameManager.Skins) {
            if (skin.id == skinId) {
                return skin;
            }
        }
        return null;
    }
}
