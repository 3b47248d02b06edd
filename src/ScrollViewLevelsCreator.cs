/*
 * Fills a horizontal level list at startup. For each level in GameManager.Levels with this
 * category, it clones the buttom template under the same parent and fills in the clone's texts and
 * circuit image. Afterwards it destroys the template.
 */
using UnityEngine;

public class ScrollViewLevelsCreator : MonoBehaviour {

	public MenuManager menuManager;

	public GameObject buttom;

	public CategoryType category;

	public Sprite[] sprites;

	// Use this for initialization
	void Start () {
	 	
		float width = buttom.GetComponent<RectTransform>().rect.width;

		int index = 0;

		foreach (Level level in GameManager.Levels) {

			if (level.category == category) {

				GameObject go = GameObject.Instantiate(buttom) as GameObject;
			
				go.transform.SetParent(buttom.transform.parent);
					
				go.name = level.id.ToString();
					
				// Clones sit side by side, one template width apart. With a width of 300, the
				// third matching level goes to x = 600.
				go.GetComponent<RectTransform>().anchoredPosition = new Vector2(index * width, 0);
					
				// These child paths must exist in the template; otherwise FindChild returns null
				// and the line throws.
				go.transform.FindChild("ImageCartel").FindChild("TextSceneName").GetComponent<UnityEngine.UI.Text>().text = StageTypeMethods.GetString(level.stage);
				
				go.transform.FindChild("ImageCartel").FindChild("TextCircuitNumber").GetComponent<UnityEngine.UI.Text>().text = level.id.ToString();
				
				go.transform.FindChild("TextCategoriaDetalle").GetComponent<UnityEngine.UI.Text>().text = "- " + CategoryTypeMethods.GetString(level.category);

				go.transform.FindChild("TextCircuitoDetalle").GetComponent<UnityEngine.UI.Text>().text = "- " + CircuitTypeMethods.GetString(level.circuit);

				go.transform.FindChild("TextObjetivoDetalle").GetComponent<UnityEngine.UI.Text>().text = "- " + ObjetiveTypeMethods.GetString(level.objetive);

				go.transform.FindChild("TextPremioDetalle").GetComponent<UnityEngine.UI.Text>().text = "- $" + level.premio;

				UnityEngine.UI.Image image = go.transform.FindChild("ImageCircuit").GetComponent<UnityEngine.UI.Image>();

				// The circuit enum's integer value indexes sprites, so the array needs an entry
				// for each circuit that is used.
				image.sprite = sprites[(int)level.circuit];

				index++;

			}
		}

		// Destroyed only after the loop, because every clone is copied from it.
		Destroy(buttom);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
