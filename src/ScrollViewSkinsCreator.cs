/*
 * Builds lists of skin buttons, one list per car and category pair. Start2 clones this whole
 * object 16 times, covering four car types by four categories. On each clone it sets carType and
 * categoryType, calls Create, and then names the clone from those two values. Create must run
 * after both fields are set, because it uses them to filter GameManager.Skins. Create copies the
 * template button once per matching skin, stacks the copies downward, labels them and then
 * destroys the template.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewSkinsCreator : MonoBehaviour {

	/// <summary>
	/// Template button that Create copies for each matching skin. Its RectTransform height sets the
	/// spacing between rows, and it must have a child named "Label" holding a Text.
	/// </summary>
	public GameObject buttom;
	/// <summary>
	/// Filter that Create uses together with categoryType. A skin is listed only when both of its
	/// values match.
	/// </summary>
	public CarType carType;
	public CategoryType categoryType;

	/// <summary>
	/// The original object is only cloned here, so its own template button is left in place. If
	/// buttom lies inside this object's hierarchy, Unity's Instantiate points each clone's field at
	/// that clone's own copy of the button.
	/// </summary>
	public void Start2 () {
		
		GameObject go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.CHEVROLET;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		// The name follows the pattern "Image-{carType}-{categoryType}", for example
		// "Image-CHEVROLET-TC". The values are read back after Create runs.
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.CHEVROLET;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_MOURAS;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.CHEVROLET;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_PISTA;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.CHEVROLET;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_PISTA_MOURAS;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.DODGE;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();
		
		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.DODGE;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_MOURAS;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();
		
		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.DODGE;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_PISTA;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.DODGE;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_PISTA_MOURAS;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.FORD;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();
		
		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.FORD;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_MOURAS;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();
		
		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.FORD;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_PISTA;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.FORD;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_PISTA_MOURAS;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.TORINO;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();
		
		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.TORINO;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_MOURAS;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();
		
		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.TORINO;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_PISTA;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();

		go = Instantiate(gameObject) as GameObject;
		go.GetComponent<ScrollViewSkinsCreator>().carType = CarType.TORINO;
		go.GetComponent<ScrollViewSkinsCreator>().categoryType = CategoryType.TC_PISTA_MOURAS;
		go.GetComponent<ScrollViewSkinsCreator>().Create ();
		go.name = "Image-" + go.GetComponent<ScrollViewSkinsCreator>().carType.ToString() + "-" + go.GetComponent<ScrollViewSkinsCreator>().categoryType.ToString ();
	}

	/// <summary>
	/// Walks GameManager.Skins in its stored order and places each match in the next free row. If
	/// nothing matches, no rows are made and the template is still destroyed.
	/// </summary>
	private void Create(){
		// Row pitch equals the template's own height, so the copies sit edge to edge with no gap.
		var verticalOffset = buttom.GetComponent<RectTransform> ().rect.height;
		// Counts matches only, so skipped skins leave no gaps in the list.
		var count = 0;
		
		foreach (var skin in GameManager.Skins)
		{
			if (skin.carType == carType && skin.category == categoryType){
				GameObject go = Instantiate (buttom) as GameObject;
				// Copies share the template's parent so that anchoredPosition is measured in the
				// same space as the template.
				go.transform.SetParent (buttom.transform.parent);
				// The skin id becomes the object name, which gives each row a lookup key.
				go.name = skin.id;
				// Row n sits at y = -n·height. For example, with a height of 60 the third match (n
				// = 2) lands at (0, -120).
				go.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, -count * verticalOffset);
				// The label shows the pilot number, a line break, and then the pilot name.
				go.transform.FindChild ("Label").GetComponent<Text>().text = skin.pilotNumber + "\n"+skin.pilotName;
				count ++;
			}

		}
		// Runs after the loop because every copy is made from the template. Only the copies
		// remain.
		Destroy (buttom);
	}

}
