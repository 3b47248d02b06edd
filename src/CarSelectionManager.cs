/*
 * Runs the car selection screen. Clicking a skin button resolves the skin by the button's name,
 * textures the matching car model and its reflection, and writes pilot info to the menu's bottom
 * bar. It then shows either Select for owned skins or Unlock with a price. UnLock spends credits
 * and adds the id to Consumible6, Select equips it as ChasisId, and both save through GameManager.
 * ChangeCamera slides the camera along x to the chosen brand.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CarSelectionManager : MonoBehaviour {
    #region Referencias externas
    /// <summary>
    /// Four renderer arrays indexed by car type value; each skin texture is applied to body, glass
    /// and their reflections together.
    /// </summary>
    public Renderer[] carsBodies;
    public Renderer[] carsGlasses;
    public Renderer[] carsBodiesReflect;
    public Renderer[] carsGlassesReflect;
    public GameObject carsCamera;
    public Button buttonUnlock;
    public Text labelCost;
    public Button buttonSelect;
    
    public GameObject soundOk;
    public GameObject soundError;
    #endregion

    #region Variables privadas
    CategoryType categoryType;
    CarType activeType;
    Coroutine cameraMove;
    /// <summary>
    /// Last skin clicked; UnLock and Select act on it, so the GameObject SelectCar path must have
    /// run first.
    /// </summary>
    Skin skinSelected;
    #endregion

    #region Metodos utilizados por la iterfaz
    public void SelectCar(GameObject skin) {
        StartCoroutine(SelectCarCorutine(Skin.FindSkin(skin.name)));
    }

    /// <summary>
    /// Only retextures the models; unlike the GameObject overload it does not change skinSelected,
    /// the active type or the buttons.
    /// </summary>
    public void SelectCar(Skin skin) {
        carsBodies[(int)skin.carType].material.mainTexture = skin.texture;
        carsGlasses[(int)skin.carType].material.mainTexture = skin.texture;
        carsBodiesReflect[(int)skin.carType].material.mainTexture = skin.texture;
        carsGlassesReflect[(int)skin.carType].material.mainTexture = skin.texture;
    }



    IEnumerator SelectCarCorutine(Skin skin) {
        // Waits one frame before applying the selection.
        yield return 0;
        skinSelected = skin;
        activeType = skin.carType;
        carsBodies[(int)skin.carType].material.mainTexture = skin.texture;
        carsGlasses[(int)skin.carType].material.mainTexture = skin.texture;
        carsBodiesReflect[(int)skin.carType].material.mainTexture = skin.texture;
        carsGlassesReflect[(int)skin.carType].material.mainTexture = skin.texture;

        MenuManager.GetInstance().bottomBar.WriteMessage(skin.carType.ToString() + " - " + skin.pilotNumber + " - " + skin.pilotName);

        bool unlock = false;
        // Owned means the id appears in Consumible6; the loop checks every entry.
        foreach (string s in GameManager.Player.Consumible6) {
            if (skin.id == s) {
                unlock = true;
            }
        }

        if (unlock) {
            buttonUnlock.gameObject.SetActive(false);
            buttonSelect.gameObject.SetActive(true);
        } else {
            buttonUnlock.gameObject.SetActive(true);
            // A price of 0 shows FREE; UnLock still runs the same credit check and adds the id.
            if (skin.price == 0) {
                labelCost.text = "FREE";
            } else {
                labelCost.text = "$" + skin.price.ToString();
            }
            buttonSelect.gameObject.SetActive(false);
        }
    }

    public void UnLock() {
        if (GameManager.Player.Credits >= skinSelected.price) {
            GameManager.Player.Credits -= skinSelected.price;
            GameManager.Player.Consumible6.Add(skinSelected.id);

            soundOk.GetComponent<AudioSource>().Play();

            GameManager.SaveUser();
            buttonUnlock.gameObject.SetActive(false);
            buttonSelect.gameObject.SetActive(true);
        } else {
            soundError.GetComponent<AudioSource>().Play();
        }
    }

    public void ChangeCamera(GameObject toggle) {
        if (toggle.name == "ToggleChevrolet") {
            activeType = CarType.CHEVROLET;
        } else if (toggle.name == "ToggleDodge") {
            activeType = CarType.DODGE;
        } else if (toggle.name == "ToggleFord") {
            activeType = CarType.FORD;
        } else {
            activeType = CarType.TORINO;
        }

        // The earlier move is stopped, so only the new one drives the camera.
        if (cameraMove != null) StopCoroutine(cameraMove);
        // Target x is minus ten times the car type value, e.g. value 2 moves to x = -20, over one
        // second.
        cameraMove = StartCoroutine(GoToPosition(-((int)activeType * 10), 1));
    }

    public void Select() {
        GameManager.Player.ChasisId = skinSelected.id;
        GameManager.SaveUser();
    }
    #endregion

    #region Metodos privados
	/// <summary>
	/// Interpolates localPosition from the current position to x over time seconds, keeping y and
	/// z. t grows by deltaTime/time each frame, so with time 1 at 60 fps it takes about 60 frames.
	/// The last step may push t past 1, and Lerp clamps it at pointB.
	/// </summary>
	IEnumerator GoToPosition(float x, float time) {
        Vector3 pointA = carsCamera.transform.localPosition;
        Vector3 pointB = pointA;
        pointB.x = x;

        float t = 0;
        while (t < 1) {
            t += Time.deltaTime / time;			
            carsCamera.transform.localPosition = Vector3.Lerp(pointA, pointB, t);            
            yield return 0;
        }
    }
    #endregion
}
