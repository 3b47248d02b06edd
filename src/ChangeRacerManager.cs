/*
 * Lets the player pick a challenge opponent by brand and category. ConfigChangeRacer sets both
 * filters from the current opponent and builds a list of toggles, one per enabled skin that
 * matches both filters. ChangeMarca and ChangeCategoria change one filter and rebuild the list.
 * ChangeSkin records the clicked row's skin, and UpdateRacer hands it back to ChallengeManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeRacerManager : MonoBehaviour {
    #region Variables privadas
    private Skin mainSkin;
    private CarType carType;
    private CategoryType categoryType;
    #endregion

    #region Referencias externas
    public ChallengeManager challengeManager;
    public Toggle[] marcaToggles;
    public Toggle[] categoriaToggles;
    public GameObject toggleDemo;
    public GameObject container;
    #endregion

    #region Metodos utilizados por la interfaz
    public void ConfigChangeRacer(Skin skin) {
        carType = skin.carType;
        categoryType = skin.category;
        mainSkin = skin;

        // Toggles are indexed by the enum values, so their order in the arrays must follow CarType
        // and CategoryType.
        marcaToggles[(int)carType].isOn = true;
        categoriaToggles[(int)categoryType].isOn = true;

        UpdateTable();
    }

    public void ChangeMarca(int index) {
        carType = (CarType)index;
        UpdateTable();
    }

    public void ChangeCategoria(int index) {
        categoryType = (CategoryType)index;
        UpdateTable();
    }

    /// <summary>
    /// Rows are named by pilot number, so the match uses brand, category and that number; if
    /// several skins match, the last one in GameManager.Skins wins.
    /// </summary>
    public void ChangeSkin(GameObject obj) {
        foreach (Skin skin in GameManager.Skins) {
            if(skin.carType == carType && skin.category == categoryType && skin.pilotNumber == obj.name) {
                mainSkin = skin;
            }
        }
    }

    private void UpdateTable() {
        //erase las copias
        for (int i = container.transform.childCount - 1; i >= 0; i--) {
            if(container.transform.GetChild(i).gameObject != toggleDemo) {
                DestroyImmediate(container.transform.GetChild(i).gameObject);
            }
        }

        int index = 0;
        foreach (Skin skin in GameManager.Skins) {
            if (skin.carType == carType && skin.category == categoryType && skin.enable) {
                GameObject toggle = Instantiate(toggleDemo) as GameObject;
                toggle.name = skin.pilotNumber;
                toggle.transform.SetParent(toggleDemo.transform.parent);
                toggle.transform.localScale = new Vector3(1, 1, 1);
                toggle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, index * -100);
                toggle.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 100);

                toggle.transform.GetChild(0).FindChild("PilotName").GetComponent<Text>().text = skin.pilotNumber.ToString() + " - " + skin.pilotName;
                // The current opponent's row starts switched on.
                if(skin.id == mainSkin.id) {
                    toggle.GetComponent<Toggle>().isOn = true;
                }
                toggle.SetActive(true);
                index++;
            }
        }
        // Container height follows the row count, e.g. 4 rows give 400.
        container.GetComponent<RectTransform>().sizeDelta = new Vector2(-4, index * 100);
    }

    public void UpdateRacer() {
        challengeManager.UpdateRacer(mainSkin);
    }
    #endregion
}
