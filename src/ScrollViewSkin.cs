/*
 * Picks which car skin list to show from two inputs. SetFirstIn chooses the category from the
 * pressed button's name, and UpdateScrollView chooses the brand from the toggle's name. Each of
 * the sixteen brand and category pairs has its own content object. SetContent swaps that object
 * into the ScrollRect and checks its first enabled skin. UpdateScrollView uses the categoryType
 * stored by the last SetFirstIn call.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollViewSkin : MonoBehaviour 
{
	public GameObject[] toggles;
	public Text textCategory;
	public CarSelectionManager carSelectionManager;
	public GameObject contentChevroletTC;
	public GameObject contentChevroletTCP;
	public GameObject contentChevroletTCM;
	public GameObject contentChevroletTCPM;
	public GameObject contentDodgeTC;
	public GameObject contentDodgeTCP;
	public GameObject contentDodgeTCM;
	public GameObject contentDodgeTCPM;
	public GameObject contentFordTC;
	public GameObject contentFordTCP;
	public GameObject contentFordTCM;
	public GameObject contentFordTCPM;
	public GameObject contentTorinoTC;
	public GameObject contentTorinoTCP;
	public GameObject contentTorinoTCM;
	public GameObject contentTorinoTCPM;

	/// <summary>
	/// The content object currently shown; null until the first SetContent call, so nothing is
	/// hidden on that first call.
	/// </summary>
	private GameObject actualContent;
	private CategoryType categoryType;
	
	public void SetFirstIn(GameObject toggleGameObject)
	{
		// Any button name other than the three checked below falls back to TC.
		categoryType = CategoryType.TC;
		if(toggleGameObject.name == "ButtonTCPM")
		{
			categoryType = CategoryType.TC_PISTA_MOURAS;
		} 
		else if(toggleGameObject.name == "ButtonTCM")
		{
			categoryType = CategoryType.TC_MOURAS;
		}
		else if(toggleGameObject.name == "ButtonTCP")
		{
			categoryType = CategoryType.TC_PISTA;
		}
		textCategory.text = CategoryTypeMethods.GetString (categoryType);

		// Each flag lets only the first enabled skin of that brand in this category reach
		// SelectCar. Only Dodge, Ford and Torino are covered here.
		bool dodge = true;
		bool ford = true;
		bool torino = true;
		foreach(Skin skin in GameManager.Skins)
		{
			if(skin.enable && skin.carType == CarType.DODGE && dodge && skin.category == categoryType)
			{	
				carSelectionManager.SelectCar(skin);
				dodge =false;
			}
			if(skin.enable && skin.carType == CarType.FORD && ford && skin.category == categoryType)
			{	
				carSelectionManager.SelectCar(skin);
				ford =false;
			}
			if(skin.enable && skin.carType == CarType.TORINO && torino && skin.category == categoryType)
			{	
				carSelectionManager.SelectCar(skin);
				torino =false;
			}
		}

		// Afterwards shows the list for toggles[0] and checks that toggle.
		UpdateScrollView(toggles[0]);
		toggles[0].GetComponent<Toggle>().isOn = true;
	}

	public void UpdateScrollView(GameObject toggle)
	{
		// A toggle name other than these four leaves the shown content unchanged.
		if(toggle.name == "ToggleChevrolet")
		{
			switch(categoryType)
			{
			case CategoryType.TC:
				SetContent(contentChevroletTC);
				break;
			case CategoryType.TC_PISTA:
				SetContent(contentChevroletTCP);
				break;
			case CategoryType.TC_MOURAS:
				SetContent(contentChevroletTCM);
				break;
			case CategoryType.TC_PISTA_MOURAS:
				SetContent(contentChevroletTCPM);
				break;
			}
		}
		else if(toggle.name == "ToggleDodge")
		{
			switch(categoryType)
			{
			case CategoryType.TC:
				SetContent(contentDodgeTC);
				break;
			case CategoryType.TC_PISTA:
				SetContent(contentDodgeTCP);
				break;
			case CategoryType.TC_MOURAS:
				SetContent(contentDodgeTCM);
				break;
			case CategoryType.TC_PISTA_MOURAS:
				SetContent(contentDodgeTCPM);
				break;
			}
		}
		else if(toggle.name == "ToggleFord")
		{
			switch(categoryType)
			{
			case CategoryType.TC:
				SetContent(contentFordTC);
				break;
			case CategoryType.TC_PISTA:
				SetContent(contentFordTCP);
				break;
			case CategoryType.TC_MOURAS:
				SetContent(contentFordTCM);
				break;
			case CategoryType.TC_PISTA_MOURAS:
				SetContent(contentFordTCPM);
				break;
			}
		}
		else if(toggle.name == "ToggleTorino")
		{
			switch(categoryType)
			{
			case CategoryType.TC:
				SetContent(contentTorinoTC);
				break;
			case CategoryType.TC_PISTA:
				SetContent(contentTorinoTCP);
				break;
			case CategoryType.TC_MOURAS:
				SetContent(contentTorinoTCM);
				break;
			case CategoryType.TC_PISTA_MOURAS:
				SetContent(contentTorinoTCPM);
				break;
			}
		}
	}

	public void SetContent(GameObject go)
	{
		if (actualContent != null)
		{
			actualContent.SetActive(false);
		}
		
		go.SetActive(true);
		actualContent = go;
		if (go.GetComponent<RectTransform>() != null)
		{
			GetComponent<ScrollRect>().content = go.GetComponent<RectTransform>();
		}

		// Walks the children of the new content in order, looking each one up as a skin by name,
		// until it finds an enabled one. At least one child must map to an enabled skin.
		int firstActiveChild = 0;
		var firstSkin = Skin.FindSkin (GetComponent<ScrollRect>().content.GetChild (firstActiveChild).name);
		while (firstSkin.enable == false) 
		{
			firstActiveChild++;
			firstSkin = Skin.FindSkin (GetComponent<ScrollRect>().content.GetChild (firstActiveChild).name);
		}

		// Unchecking first means the next line always changes the toggle from off to on.
		if (GetComponent<ScrollRect>().content.GetChild (firstActiveChild).GetComponent<Toggle>().isOn)
		{
			GetComponent<ScrollRect>().content.GetChild (firstActiveChild).GetComponent<Toggle>().isOn = false;
		}

		GetComponent<ScrollRect>().content.GetChild(firstActiveChild).GetComponent<Toggle>().isOn = true;
	}
}
