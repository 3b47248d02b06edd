/*
 * Drives the pre-race box panel, where the player checks that five consumables and a car body are
 * ready, and buys more consumables. UpdateBox refreshes in a fixed order. SkinCount fills the
 * per-category counts that UpdateButtons reads. UpdateButtons sets the six slot indicators and
 * tallies itemReady. UpdateBottomBar then shows the go button only when that tally is six, and
 * UpdateSkinWindow locks or unlocks the category buttons. Buy spends credits or gold, saves the
 * player and reruns the button and bottom-bar steps, while DownBox and CloseBox move this panel
 * against the one that opened it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BoxManager : MonoBehaviour {
    #region Referencias externas
    public GameObject bottomBar;
    public Text[] skinLabels;

    public Image[] alertbuttons;
    public Text[] alertLabels;
    public Text[] remainderLabels;
    public Image[] padlocks;
    public Sprite spritePositive;
    public Sprite spriteNegative;

    public GameObject soundOk;
    public GameObject soundError;
    #endregion

    #region Variables privadas
    /// <summary>
    /// Both arrays hold four counters indexed by the int value of a skin category: one counts all
    /// skins, the other counts skins whose ids are in the player's Consumible6 list. They stay null
    /// until SkinCount runs, so UpdateButtons must not run before it.
    /// </summary>
    private int[] totalSkinCount = null;
    private int[] mySkinCount = null;

    /// <summary>
    /// Number of ready slots out of six: indexes 0 to 4 are consumables and 5 is the car body.
    /// UpdateButtons resets it and UpdateBottomBar compares it with 6.
    /// </summary>
    private int itemReady;

    /// <summary>
    /// Panel that opened this box; CloseBox lowers it again unless its name is TopBar.
    /// </summary>
    private GameObject oppenerShop;
    /// <summary>
    /// Set from the Desafio preference on each UpdateBox; switches the body slot and the skin
    /// window between challenge rules and level rules.
    /// </summary>
    private bool isDesafio;
    #endregion

    #region Metodos utilizados por la interfaz
    /// <summary>
    /// Remembers the caller so CloseBox can restore it, then lowers this panel.
    /// </summary>
    public void DownBox(GameObject go) {
        oppenerShop = go;

        GetComponent<Panel>().Down();
    }

    /// <summary>
    /// Reverse of DownBox: the opener comes back down unless it is the top bar, and this panel goes
    /// up. oppenerShop must already be set by DownBox or UpdateBox(GameObject).
    /// </summary>
    public void CloseBox() {
        if (oppenerShop.name != "TopBar") {
            oppenerShop.GetComponent<Panel>().Down();
        }
        GetComponent<Panel>().Up();
    }
    #endregion

    #region Metodos publicos
    public void UpdateBox() {
        // PlayerPrefs.GetInt returns 0 for a missing key, so an absent Desafio key also turns
        // challenge mode on; only a stored -1 turns it off.
        isDesafio = PlayerPrefs.GetInt("Desafio") != -1 ? true : false;

        SkinCount();
        UpdateButtons();
        UpdateSkinWindow();
        UpdateBottomBar();
    }

    /// <summary>
    /// Same refresh as UpdateBox(), but records go as the opener; a null go keeps the previous
    /// opener.
    /// </summary>
    public void UpdateBox(GameObject go) {
        if (go != null)
            oppenerShop = go;

        isDesafio = PlayerPrefs.GetInt("Desafio") != -1 ? true : false;

        SkinCount();
        UpdateButtons();
        UpdateSkinWindow();
        UpdateBottomBar();
    }

    public void SkinCount() {
        // Counters are rebuilt from scratch on every call, so counts never carry over between
        // refreshes.
        totalSkinCount = new int[4];
        foreach (Skin skin in GameManager.Skins) {
            totalSkinCount[(int)skin.category]++;
        }

        mySkinCount = new int[4];
        // Each entry counts once, so a duplicated id counts twice.
        foreach (string carCode in GameManager.Player.Consumible6) {
            Skin skin = Skin.FindSkin(carCode);
            mySkinCount[(int)skin.category]++;
        }

        // Labels read owned over total per category; for example, 3 owned of 5 skins in category 1
        // shows TCP 3/5.
        skinLabels[0].text = "TC " + mySkinCount[0].ToString() + "/" + totalSkinCount[0].ToString();
        skinLabels[1].text = "TCP " + mySkinCount[1].ToString() + "/" + totalSkinCount[1].ToString();
        skinLabels[2].text = "TCM " + mySkinCount[2].ToString() + "/" + totalSkinCount[2].ToString();
        skinLabels[3].text = "TCPM " + mySkinCount[3].ToString() + "/" + totalSkinCount[3].ToString();
    }

    public void UpdateButtons() {
        // Reset first because UpdateButton and the body-slot branch only ever increment it.
        itemReady = 0;

        // The slot index doubles as the ProductType cast inside UpdateButton, so Consumible1 to
        // Consumible5 must line up with the first five ProductType values in order.
        UpdateButton(GameManager.Player.Consumible1, 0);
        UpdateButton(GameManager.Player.Consumible2, 1);
        UpdateButton(GameManager.Player.Consumible3, 2);
        UpdateButton(GameManager.Player.Consumible4, 3);
        UpdateButton(GameManager.Player.Consumible5, 4);

        // In challenge mode the body slot always counts as ready and shows the owned total across
        // all four categories, e.g. 2+0+1+0 shows 3.
        if (isDesafio) {
            int value1 = mySkinCount[0] + mySkinCount[1] + mySkinCount[2] + mySkinCount[3];
            alertbuttons[5].sprite = spritePositive;
            alertLabels[5].text = value1.ToString();
            remainderLabels[5].text = "TIENES " + value1.ToString() + " CARROCERIAS DISPONIBLES";
            itemReady++;
        } else {
            Level currenLevel = Level.FindLevel(PlayerPrefs.GetString("Level"));
            // A level that is not found leaves the body slot not ready.
            if (currenLevel == null) return;
            // Outside challenge mode the body is ready only when the equipped chassis skin has
            // exactly the level's category; the label then shows how many owned skins are in that
            // category.
            if (Skin.FindSkin(GameManager.Player.ChasisId).category == currenLevel.category)
            {
                alertbuttons[5].sprite = spritePositive;
                alertLabels[5].text = mySkinCount[(int)currenLevel.category].ToString();
                remainderLabels[5].text = "TIENES " + mySkinCount[(int)currenLevel.category].ToString() + " CARROCERIAS DISPONIBLES DE LA CATEGORIA " + CategoryTypeMethods.GetString(currenLevel.category);
                itemReady++;
            } else {
                alertbuttons[5].sprite = spriteNegative;
                alertLabels[5].text = "-";
                remainderLabels[5].text = "DEBES SELECCIONAR UNA CARROCERIA DE LA CATEGORIA " + CategoryTypeMethods.GetString(currenLevel.category);
            }
        }
    }

    /// <summary>
    /// Maps one consumable count onto a slot. A value of -1 means unlimited and shows the infinity
    /// sign, and a positive count shows e.g. X3 for 3 races. A value of 0 or any other negative
    /// shows X0 and leaves the slot not ready.
    /// </summary>
    private void UpdateButton(int value, int index) {
        ProductType productType = (ProductType)index;
        if (value == -1) {
            alertbuttons[index].sprite = spritePositive;
            alertLabels[index].text = "∞";
            remainderLabels[index].text = "TENES " + ProductTypeMethods.GetString(productType) + " PARA TODAS LAS CARRERAS";
            itemReady++;
        } else if (value > 0) {
            alertbuttons[index].sprite = spritePositive;
            alertLabels[index].text = "X" + value.ToString();
            remainderLabels[index].text = "TENES " + ProductTypeMethods.GetString(productType) + " PARA " + value.ToString() + " CARRERAS";
            itemReady++;
        } else {
            alertbuttons[index].sprite = spriteNegative;
            alertLabels[index].text = "X0";
            remainderLabels[index].text = "NO TENES " + ProductTypeMethods.GetString(productType) + "!!!";
        }
    }

    /// <summary>
    /// Each padlock sits on a Button, its parent, and padlocks are indexed by category value.
    /// Turning the button's persistent onClick listeners Off blocks the button without hiding it;
    /// RuntimeOnly restores them.
    /// </summary>
    public void UpdateSkinWindow() {
        if (isDesafio) {
            // Challenge mode opens every category.
            foreach (Image padlock in padlocks) {
                padlock.gameObject.SetActive(false);

                for (int i = 0; i < padlock.transform.parent.GetComponent<Button>().onClick.GetPersistentEventCount(); i++) {
                    padlock.transform.parent.GetComponent<Button>().onClick.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
                }
            }
        } else {
            Level currenLevel = Level.FindLevel(PlayerPrefs.GetString("Level"));
            // A missing level returns before any padlock changes, leaving the previous lock state.
            if (currenLevel == null) return;
            CategoryType minCategory = currenLevel.category;

            // Level mode locks every category first, then the lines below reopen only the one at
            // the level's category index, so exactly one stays selectable; e.g. category value 2
            // leaves padlocks[2] hidden.
            foreach (Image padlock in padlocks) {
                padlock.gameObject.SetActive(true);

                for (int i = 0; i < padlock.transform.parent.GetComponent<Button>().onClick.GetPersistentEventCount(); i++) {
                    padlock.transform.parent.GetComponent<Button>().onClick.SetPersistentListenerState(i, UnityEventCallState.Off);
                }
            }

            padlocks[(int)minCategory].gameObject.SetActive(false);
            for (int i = 0; i < padlocks[(int)minCategory].transform.parent.GetComponent<Button>().onClick.GetPersistentEventCount(); i++) {
                padlocks[(int)minCategory].transform.parent.GetComponent<Button>().onClick.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
            }
        }
    }

    /// <summary>
    /// Shows ButtonOk and the ready text only when all six slots counted as ready; otherwise it
    /// shows ImageOk and the prepare text. ButtonOkLifes is hidden in both cases. Relies on
    /// itemReady from the latest UpdateButtons call and on children with these exact names under
    /// bottomBar.
    /// </summary>
    public void UpdateBottomBar() {
        if (itemReady == 6) {
            bottomBar.transform.FindChild("ImageOk").gameObject.SetActive(false);
            bottomBar.transform.FindChild("ButtonOk").gameObject.SetActive(true);
            bottomBar.transform.FindChild("ButtonOkLifes").gameObject.SetActive(false);

            bottomBar.transform.FindChild("CenterText").GetComponent<Text>().text = "ESTAS LISTO PARA CORRER";
        } else {
            bottomBar.transform.FindChild("ImageOk").gameObject.SetActive(true);
            bottomBar.transform.FindChild("ButtonOk").gameObject.SetActive(false);
            bottomBar.transform.FindChild("ButtonOkLifes").gameObject.SetActive(false);

            bottomBar.transform.FindChild("CenterText").GetComponent<Text>().text = "PREPARA TU AUTO PARA CORRER";
        }
    }

    public void OnRightClick() {
        Debug.Log("GO TO RACE");
    }

    /// <summary>
    /// Option object names encode the product as type_quality, e.g. 2_3 resolves to NAFTA at GOLD
    /// quality before the product lookup.
    /// </summary>
    public void Buy(GameObject opcion) {
        ProductType productType = GetProductType(opcion.name);
        ProductQualityType productQualityType = GetProductQualityType(opcion.name);

        Product productVO = Product.FindProduct(productType, productQualityType);
        // Cash products add races to a count and cost credits; the other money type makes the
        // consumable unlimited and costs gold. When the balance is below the cost nothing changes
        // and the error sound plays.
        if (productVO.moneyType == MoneyType.CASH) {
            if (GameManager.Player.Credits >= productVO.cost) {
                switch (productVO.productType) {
                    case ProductType.GOMAS:
                        // A negative value such as -1 (unlimited) is kept as is; only finite
                        // counts grow by the product's duration, e.g. 2 plus a duration of 5 gives
                        // 7.
                        if (GameManager.Player.Consumible1 >= 0) {
                            GameManager.Player.Consumible1 += productVO.duration;
                        }
                        break;
                    case ProductType.NAFTA:
                        if (GameManager.Player.Consumible2 >= 0) {
                            GameManager.Player.Consumible2 += productVO.duration;
                        }
                        break;
                    case ProductType.PASTILLAS:
                        if (GameManager.Player.Consumible3 >= 0) {
                            GameManager.Player.Consumible3 += productVO.duration;
                        }
                        break;
                    case ProductType.MOTOR:
                        if (GameManager.Player.Consumible4 >= 0) {
                            GameManager.Player.Consumible4 += productVO.duration;
                        }
                        break;
                    case ProductType.CAJA:
                        if (GameManager.Player.Consumible5 >= 0) {
                            GameManager.Player.Consumible5 += productVO.duration;
                        }
                        break;
                    default:
                        Debug.LogError("Producto no encontrado");
                        break;
                }
                GameManager.Player.Credits -= productVO.cost;

                soundOk.GetComponent<AudioSource>().Play();

                // The player is saved before the UI refresh. Only the buttons and bottom bar are
                // redone, since a purchase leaves skin counts and locks unchanged.
                GameManager.SaveUser();
                UpdateButtons();
                UpdateBottomBar();
            } else {
                soundError.GetComponent<AudioSource>().Play();
            }
        } else {
            if (GameManager.Player.Gold >= productVO.cost) {
                switch (productVO.productType) {
                    case ProductType.GOMAS:
                        // -1 is the unlimited marker that UpdateButton shows as the infinity sign
                        // and counts as ready.
                        GameManager.Player.Consumible1 = -1;
                        break;
                    case ProductType.NAFTA:
                        GameManager.Player.Consumible2 = -1;
                        break;
                    case ProductType.PASTILLAS:
                        GameManager.Player.Consumible3 = -1;
                        break;
                    case ProductType.MOTOR:
                        GameManager.Player.Consumible4 = -1;
                        break;
                    case ProductType.CAJA:
                        GameManager.Player.Consumible5 = -1;
                        break;
                    default:
                        Debug.LogError("Producto no encontrado");
                        break;
                }
                GameManager.Player.Gold -= productVO.cost;

                soundOk.GetComponent<AudioSource>().Play();

                GameManager.SaveUser();
                UpdateButtons();
                UpdateBottomBar();
            } else {
                soundError.GetComponent<AudioSource>().Play();
            }
        }
    }
    #endregion

    #region Metodos privados
    private ProductType GetProductType(string productType) {
        // Takes the text before the first underscore; any value other than 1 to 5 falls through to
        // PINTURA.
        productType = productType.Split('_')[0];

        if (productType == "1") return ProductType.GOMAS;
        else if (productType == "2") return ProductType.NAFTA;
        else if (productType == "3") return ProductType.PASTILLAS;
        else if (productType == "4") return ProductType.MOTOR;
        else if (productType == "5") return ProductType.CAJA;

        return ProductType.PINTURA;
    }

    private ProductQualityType GetProductQualityType(string productQualityType) {
        // Takes the text after the first underscore, so a name without an underscore throws
        // IndexOutOfRangeException; any value other than 1 to 3 gives PLATINUM.
        productQualityType = productQualityType.Split('_')[1];

        if (productQualityType == "1") return ProductQualityType.BRONZE;
        else if (productQualityType == "2") return ProductQualityType.SILVER;
        else if (productQualityType == "3") return ProductQualityType.GOLD;

        return ProductQualityType.PLATINUM;
    }
    #endregion
}
