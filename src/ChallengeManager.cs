/*
 * Fills the challenge screen for one challenge: circuit name and image, the opponent racer, and a
 * ranking of Facebook friends' times. ConfigureDesafioFacebook looks the challenge up.
 * UpdateScores then rebuilds the shared GameManager.ChallengeResults list, and UpdateTable turns
 * it into rows cloned from a template. Changing the opponent goes out through ChangeRacerManager
 * and returns via UpdateRacer, which writes the new racer into the stored challenge level.
 * InviteFriends posts a feed story and only logs the outcome.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeManager : MonoBehaviour {
    #region Referencias externas
    public MenuManager menuManager;
    public ChangeRacerManager changeRacerManager;
    public Text circuitText;
    public Image circuitImage;
    public Text contrincanteText;
    /// <summary>
    /// Inactive template row; its parent holds the ranking rows.
    /// </summary>
    public GameObject ejemplo;
    #endregion

    #region Variables privadas
    private Skin contrincanteSkin;
    private ChallengeLevel challenge;
    #endregion

    #region Metodos utilizados por la interfaz
    public void ConfigureDesafioFacebook(string item) {
        challenge = ChallengeLevel.FindLevel(item);
        circuitText.text = CircuitTypeMethods.GetString(challenge.circuit);
		circuitImage.sprite = GameManager.CircuitSprites[(int)challenge.circuit];
		contrincanteSkin = Skin.FindSkin(challenge.defaultRacer);
        contrincanteText.text = contrincanteSkin.pilotName;

        UpdateScores();
        UpdateTable();
    }

    private void UpdateScores() {
        // The shared list is replaced, not cleared, so every call starts empty. A friend adds one
        // row per stored time with this challenge id, so the same friend can appear more than
        // once.
        GameManager.ChallengeResults = new List<ChallengeResult>();
        foreach (FacebookFriend friend in GameManager.FacebookFriends) {
            foreach (FacebookFriend.FriendTime time in friend.Times) {
                if(time.ChallengeId == challenge.id) {
                    GameManager.ChallengeResults.Add(new ChallengeResult(friend.FacebookId, friend.Name, time.Time, StorageManager.LoadFriendPicture(friend.FacebookId)));
                }
            }
        }
        // Ascending by time, so the fastest entry is first and gets rank 1.
        GameManager.ChallengeResults.Sort((x,y) => x.Time.CompareTo(y.Time));
    }

    private void UpdateTable() {
        // Only active children are destroyed, which keeps the inactive template. Destroy is
        // deferred to the end of the frame, so child indexes do not shift during this loop.
        for (int i = 0; i < ejemplo.transform.parent.childCount; i++) {
            if (ejemplo.transform.parent.GetChild(i).gameObject.activeInHierarchy) {
                Destroy(ejemplo.transform.parent.GetChild(i).gameObject);
            }
        }

        int index = 0;
        foreach (ChallengeResult result in GameManager.ChallengeResults) {
            GameObject copia = Instantiate(ejemplo, ejemplo.transform.position, ejemplo.transform.rotation) as GameObject;
            copia.name = index.ToString();
            copia.transform.SetParent(ejemplo.transform.parent);
            copia.transform.localScale = new Vector3(1, 1, 1);
            // Rows stack downward 100 units apart with height 98; for index 2, y = -201.
            copia.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, index * -100 - 1);
            copia.GetComponent<RectTransform>().sizeDelta = new Vector2(-4, 98);

            // The rank label is index+1 with a degree sign, e.g. the first row shows 1° above the
            // name.
            copia.transform.FindChild("LabelNombre").GetComponent<Text>().text = (index + 1).ToString() + "\xB0" + "\n" + result.Name;
            copia.transform.FindChild("LabelTime").GetComponent<Text>().text = HudManager.FormatTime(result.Time);

            // Without a picture the row keeps the template's image and color.
            if (result.Picture != null) {
                Texture2D facebookPicture = new Texture2D(result.Picture.width, result.Picture.height, TextureFormat.RGB24, false); //The format needs to be RGB24
                facebookPicture.SetPixels(result.Picture.GetPixels()); //Get the pixel values
                facebookPicture.Apply();//Confirm changes done.
                copia.transform.FindChild("Image").transform.GetChild(0).GetComponent<RawImage>().texture = facebookPicture;
                copia.transform.FindChild("Image").transform.GetChild(0).GetComponent<RawImage>().color = Color.white;
            }

            copia.SetActive(true);

            index++;
        }
    }

    public void PrepareChangeRace() {
        changeRacerManager.ConfigChangeRacer(contrincanteSkin);
    }

    public void UpdateRacer(Skin skin) {
        contrincanteSkin = skin;
        contrincanteText.text = contrincanteSkin.pilotName;
        // Assumes ChallengeLevels is ordered by id starting at 1: id 3 updates element 2.
        GameManager.ChallengeLevels[challenge.id -1].defaultRacer = contrincanteSkin.id;
	}

    public void InviteFriends() {
        Dictionary<string, string[]> dict = null;

        FB.Feed(
            string.Empty,
            "http://www.studio.example/play.html",
            "Speedway Legends",
            "Hace click y fijate si podes superarme!!!",
            "ANIMATE A CORRER UN AUTO DE TC",
            "http://media.studio.example/facebook/INVITAR.jpg",
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            dict,
            InviteCallback);
    }

    /// <summary>
    /// Logs the error text if there is one, otherwise the response text.
    /// </summary>
    private void InviteCallback(FBResult result) {
        if (!string.IsNullOrEmpty(result.Error)) {
            Debug.Log(result.Error);
        } else {
            Debug.Log(result.Text);
        }
    }
    #endregion
}
