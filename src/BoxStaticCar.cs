/*
 * Shows the player's equipped car in the box scene: one model per car type is enabled and textured
 * from the equipped skin. Start applies it once, and FixedUpdate polls ChasisId, reapplying only
 * when it differs from the id last applied.
 */
using UnityEngine;

public class BoxStaticCar : MonoBehaviour {
	public GameObject[] cars;
	public GameObject[] chasis;
	public GameObject[] glasses;

	string skinId = string.Empty;

	void Start() {
        ChangeCar();
        skinId = GameManager.Player.ChasisId;
    }

    /// <summary>
    /// cars, chasis and glasses are parallel arrays indexed by the skin's car type value; all
    /// models are hidden first so only the matching one shows.
    /// </summary>
    void ChangeCar() {
        Skin skin = Skin.FindSkin(GameManager.Player.ChasisId);
		int index = (int)skin.carType;

		foreach (GameObject c in cars) {
            c.SetActive(false);
        }
		cars[index].SetActive(true);
                
        chasis[index].GetComponent<MeshRenderer>().material.mainTexture = skin.texture;
		glasses[index].GetComponent<MeshRenderer>().material.mainTexture = skin.texture;
	}

    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight) {
		Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
		Color[] rpixels = result.GetPixels(0);
		float incX = ((1.0f / (float)source.width) * ((float)source.width / (float)targetWidth));
		float incY = ((1.0f / (float)source.height) * ((float)source.height / (float)targetHeight));
		for (int px = 0; px < rpixels.Length; px++) {
			rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
		}
		result.SetPixels(rpixels, 0);
		result.Apply();
		return result;
	}

    void FixedUpdate() {
        // skinId caches the last applied id, so textures are not reassigned on every physics step.
        if (skinId != GameManager.Player.ChasisId) {
            ChangeCar();
            skinId = GameManager.Player.ChasisId;
        }
    }
}
