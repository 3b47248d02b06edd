/*
 * Drives the create-user scene, from pilot data to a saved account. Panel1 asks for the pilot's
 * data, entered as a guest, as text or through a Facebook login whose profile and picture
 * callbacks fill the pilot fields. Panel2 then shows the car showroom. Toggles pick a skin,
 * repaint that car type's body and glass renderers and slide the showroom camera along x to that
 * car. CrearLicencia builds the new User and default Config from the fields and the last selected
 * skin, saves both and loads the menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class CreateUserManager : MonoBehaviour
{
    public Panel panel1;

    #region AREA 3
    public Panel panel2;
    public GameObject panel3BottomBarCenterText;
    public UnityEngine.UI.ScrollRect scrollRect;
    public Renderer[] carsBodies;
    public Renderer[] carsGlasses;
    public Renderer[] carsBodiesReflect;
    public Renderer[] carsGlassesReflect;
    public GameObject carsCamera;
    /// <summary>
    /// Set by ChangeCamera and SelectCarCorutine, and its enum value picks the camera's target x.
    /// </summary>
    CarType activeType;
    /// <summary>
    /// Holds the running camera move, so a new toggle can stop it before starting another.
    /// </summary>
    Coroutine cameraMove;
    Skin skinSelected = null;
    bool bottomBarIsEnable;
    #endregion

    // Variables de usuario
    string pilotName;
    string pilotSurName;
    string pilotMail;
    Texture pilotTexture;

    void Start()
    {
        panel1.Down();

        // Paints each showroom car with a starting skin and leaves skinSelected set to the last
        // one, so CrearLicencia has a skin even if the player never picks one.
        SelectCar(Skin.FindSkin("tcpm-dodge-5"));
        SelectCar(Skin.FindSkin("tcpm-ford-2"));
        SelectCar(Skin.FindSkin("tcpm-torino-6"));
        SelectCar(Skin.FindSkin("tcpm-chevrolet-14"));
    }

    /// <summary>
    /// Points the scroll view at the given content and selects the skin of whichever child toggle
    /// is on; the object's name is the skin id. If several are on the last one wins, and if none is
    /// on the selection is unchanged.
    /// </summary>
    public void SetScrollRectImage(GameObject rectTransform)
    {
        scrollRect.content = rectTransform.GetComponent<RectTransform>();
        UnityEngine.UI.Toggle[] comp = rectTransform.GetComponentsInChildren<UnityEngine.UI.Toggle>();
        foreach(UnityEngine.UI.Toggle com in comp)
        {
            if(com.isOn)
            {
                Skin skin = Skin.FindSkin(com.gameObject.name);
                panel3BottomBarCenterText.GetComponent<UnityEngine.UI.Text>().text = skin.carType.ToString() + " - " + skin.pilotNumber + " - " + skin.pilotName;
                skinSelected = skin;
            }
        }
    }

    /// <summary>
    /// Looks the skin up by the toggle object's name and applies it one frame later through the
    /// coroutine.
    /// </summary>
    public void SelectCar(GameObject skin)
    {
        StartCoroutine(SelectCarCorutine(Skin.FindSkin(skin.name)));
    }

    /// <summary>
    /// Unlike the coroutine path, this leaves activeType unchanged.
    /// </summary>
    public void SelectCar(Skin skin)
    {
        carsBodies[(int)skin.carType].material.mainTexture = skin.texture;
        carsGlasses[(int)skin.carType].material.mainTexture = skin.texture;
        carsBodiesReflect[(int)skin.carType].material.mainTexture = skin.texture;
        carsGlassesReflect[(int)skin.carType].material.mainTexture = skin.texture;
        skinSelected = skin;
        panel3BottomBarCenterText.GetComponent<UnityEngine.UI.Text>().text = skin.carType.ToString() + " - " + skin.pilotNumber + " - " + skin.pilotName;        
    }

    IEnumerator SelectCarCorutine(Skin skin)
    {
        // Waits one frame before applying the skin.
        yield return 0;
        skinSelected = skin;
        activeType = skin.carType;
        carsBodies[(int)skin.carType].material.mainTexture = skin.texture;
        carsGlasses[(int)skin.carType].material.mainTexture = skin.texture;
        carsBodiesReflect[(int)skin.carType].material.mainTexture = skin.texture;
        carsGlassesReflect[(int)skin.carType].material.mainTexture = skin.texture;
        panel3BottomBarCenterText.GetComponent<UnityEngine.UI.Text>().text = skin.carType.ToString() + " - " + skin.pilotNumber + " - " + skin.pilotName;
    }

    public void ChangeCamera(GameObject toggle)
    {
        // Any name not matched here falls back to TORINO.
        if (toggle.name == "ToggleChevrolet")
            activeType = CarType.CHEVROLET;
        else if (toggle.name == "ToggleDodge")
            activeType = CarType.DODGE;
        else if (toggle.name == "ToggleFord")
            activeType = CarType.FORD;
        else
            activeType = CarType.TORINO;

        if (cameraMove != null) StopCoroutine(cameraMove);
        // Each car type sits 10 units apart along negative x; an enum value of 2 gives a target x
        // of -20, reached in 1 second.
        cameraMove = StartCoroutine(GoToPosition(-((int)activeType * 10), 1));
    }

    IEnumerator GoToPosition(float x, float time)
    {
        Vector3 pointA = carsCamera.transform.localPosition;
        Vector3 pointB = pointA;
        pointB.x = x;

        float t = 0.0f;
        while (t < 1)
        {
            // With time = 1 and 60 frames per second, t grows by about 0.017 each frame. Lerp
            // clamps t, so a last step past 1 still lands exactly on pointB.
            t += Time.deltaTime / time;
            carsCamera.transform.localPosition = Vector3.Lerp(pointA, pointB, t);
            yield return 0;
        }
    }

    #region Paneles
    /// <summary>
    /// Guest sign-up fills all three text fields with the same placeholder and sets no picture.
    /// </summary>
    public void SetDataGuest()
    {
        pilotName = "Invitado";
        pilotSurName = "Invitado";
        pilotMail = "Invitado";
        panel1.Up();
        panel2.Down();
    }

    /// <summary>
    /// The Facebook button: once signed in, the player's names and e-mail go to SetDataText and
    /// the picture to SetDataTexture.
    /// </summary>
    public void SetDataFacebook()
    {
        FB.Login("public_profile,email,user_friends", LoginCallback);
    }

    /// <summary>
    /// A failed or cancelled login does nothing and leaves panel1 showing. On success, the profile
    /// and picture requests go out together and each callback stores its part.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        if (result.Error != null || !FB.IsLoggedIn)
            return;
        FB.API("/me?fields=first_name,last_name,email", Facebook.HttpMethod.GET, DataCallback);
        FB.API("/me/picture?type=square&height=128&width=128", Facebook.HttpMethod.GET, PictureCallback);
    }

    void DataCallback(FBResult result)
    {
        if (result.Error != null)
            return;
        // Assumes the reply holds all three keys. A missing one, such as an e-mail the user
        // withheld, makes the indexer throw.
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(result.Text);
        SetDataText((string)data["first_name"], (string)data["last_name"], (string)data["email"]);
    }

    void PictureCallback(FBResult result)
    {
        if (result.Error == null)
            SetDataTexture(result.Texture);
    }

    /// <summary>
    /// Stores the pilot's data, then hides panel1 and shows panel2 to move on to car selection.
    /// </summary>
    public void SetDataText(string name, string surName, string mail)
    {
        pilotName = name;
        pilotSurName = surName;
        pilotMail = mail;
        panel1.Up();
        panel2.Down();
    }

    public void SetDataTexture(Texture texture)
    {
        pilotTexture = texture;
    }
    #endregion

    public void CrearLicencia()
    {
        GameManager.Player = new User();
        // An id of -1 marks the user as not yet known to the server.
        GameManager.Player.Id = -1;
        GameManager.Player.Name = pilotName;
        GameManager.Player.SurName = pilotSurName;
        GameManager.Player.Email = pilotMail;
        GameManager.Player.FacebookId = FB.UserId;
        // The picture is cast only for a Facebook login; guests keep no picture.
        if (FB.IsLoggedIn)
            GameManager.Player.Picture = (Texture2D)pilotTexture;
        GameManager.Player.Credits = 30000;
        GameManager.Player.Gold = 3;
        GameManager.Player.CategoryType = CategoryType.TC_PISTA_MOURAS;
        // Both the chassis and the first owned-skin entry come from skinSelected, so a skin must
        // have been chosen.
        GameManager.Player.ChasisId = skinSelected.id;
        GameManager.Player.Consumible1 = 1;
        GameManager.Player.Consumible2 = 1;
        GameManager.Player.Consumible3 = 2;
        GameManager.Player.Consumible4 = 3;
        GameManager.Player.Consumible5 = 5;
        GameManager.Player.Consumible6 = new System.Collections.Generic.List<string>() { skinSelected.id };
        GameManager.Player.LastMessage = 0;
        GameManager.Player.LevelsInfo = new LevelInfo[150];
        // Creates 150 levels, numbered 1 to 150, each unfinished with zero values and an empty
        // string.
        for (int i = 0; i < 150; i++)
            GameManager.Player.LevelsInfo[i] = new LevelInfo(i + 1, false, 0f, 0f, string.Empty);
        // User data is saved before the config; the scene change comes only after both saves.
        StorageManager.SaveUserData();


        GameManager.Configuration = new Config();
        GameManager.Configuration.Accelerometer = true;
        GameManager.Configuration.AutomaticThrottle = false;
        GameManager.Configuration.AutoBrake = false;
        GameManager.Configuration.Opponents = 6;
        GameManager.Configuration.Music = true;
        GameManager.Configuration.Radio = true;
        GameManager.Configuration.Sensibility = 2.5f;
        StorageManager.SaveConfigData();

        Application.LoadLevel("3 Menu");
    }
}
