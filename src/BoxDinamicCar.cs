/*
 * Every minTime to maxTime seconds, this shows one randomly chosen car model with a random skin
 * and replays the "BoxDinamicCar" Animator clip. The skin comes from the player's category and is
 * never the player's own chassis. Its texture is written into the shared chasis and glasses
 * materials, so every renderer using them changes too.
 */
using UnityEngine;

public class BoxDinamicCar : MonoBehaviour {

    public GameObject[] cars;
    public Material chasis;
    public Material glasses;
    public float minTime = 15;
    public float maxTime = 30;

    void Start () {
        // The first showing waits 1 to 5 seconds, and Play then schedules itself again, so the
        // cycle never stops.
        Invoke("Play", Random.Range(1.0f, 5.0f));
    }

    void Play()
    {
        foreach (GameObject go in cars)
            go.SetActive(false);

        Skin skin = GetRandomSkyn();
        cars[(int)skin.carType].SetActive(true);
        chasis.mainTexture = skin.texture;
        glasses.mainTexture = skin.texture;

        GetComponent<Animator>().Play("BoxDinamicCar");
        Invoke("Play", Random.Range(minTime, maxTime));
    }

    Skin GetRandomSkyn()
    {
        System.Collections.Generic.List<Skin> listSkins = new System.Collections.Generic.List<Skin>();

        foreach (Skin skin in GameManager.Skins)
            if (skin.enable && skin.category == GameManager.Player.CategoryType && skin.id != GameManager.Player.ChasisId)
                listSkins.Add(skin);

        // The integer Range excludes its maximum, so with 4 matches the index is 0 to 3. At least
        // one matching skin must exist.
        return listSkins[Random.Range(0, listSkins.Count)];
    }
}
