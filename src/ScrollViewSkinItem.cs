/*
 * Greys out a skin entry whose skin, looked up by this GameObject's name, is disabled. It dims the
 * label, disables the Toggle and hides the background's first child.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollViewSkinItem : MonoBehaviour 
{
	public Text textName;
	public Image imageSelected;
	public Image imageBackground;

	// Use this for initialization
	public void Start () 
	{
		var skin = Skin.FindSkin (name);
		if (skin.enable == false) 
		{
			textName.color = new Color(0.2f, 0.2f, 0.2f, 1.0f);
			GetComponent<Toggle>().enabled = false;
			imageBackground.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
