/*
 * Builds a closed waypoint loop from this object's children when the scene starts. Start finds the
 * child whose name matches the startWP prefab and clones the prefab as a new "_WayPoints" root
 * with a WayPointManager. It then clones the prefab again at each child's position and rotation,
 * in order from that child and wrapping round to the first. FixRotation points each waypoint at
 * the next one. SetSize then casts rays sideways from each waypoint and trims its left and right
 * width to the distance of any hit on collisionObject.
 */
using UnityEngine;

public class ConverToWP : MonoBehaviour {

	public GameObject startWP;

	public float maxWidwLengt;

	public GameObject collisionObject;

	void Start() {

		// -1 means no child carries the prefab's name, and nothing is built.
		int firstChild = FindFirsChild();

		if (firstChild == -1) {
			return ;
		}

		// This local shadows the field: this.startWP is the prefab, while the local is the new
		// root.
		GameObject startWP = (GameObject) GameObject.Instantiate(this.startWP, transform.position, transform.rotation);

		startWP.name = "_WayPoints";

		startWP.AddComponent<RacingGameKit.WayPointManager>();

		RenameChilds(startWP, firstChild);

		startWP.GetComponent<RacingGameKit.WayPointManager>().CloseSpline = true;

		// Must run before SetSize, because SetSize casts its sideways rays along the right vector
		// that these rotations set.
		FixRotation(startWP);

		SetSize(startWP);

	}

	int FindFirsChild() {

		for (int i=0; i<transform.childCount; i++) {
			if (transform.GetChild(i).name == startWP.name) {
				return i;
			}
		}

		return -1;
	}

	void RenameChilds(GameObject root, int startChild) {

		int nameId = 1;

		// Example: with 5 children and the match at index 2, the order is 2, 3, 4, 0, 1, named
		// "01" to "05".
		for (int i=startChild; i<transform.childCount; i++) {
			CreateChild(root, i, nameId);
			nameId++;
		}

		for (int i=0; i<startChild; i++) {
			CreateChild(root, i, nameId);
			nameId++;
		}
	
	}

	void CreateChild(GameObject root, int index, int nameId) {

		GameObject obj = GameObject.Instantiate( this.startWP, transform.GetChild(index).transform.position, transform.GetChild(index).transform.rotation ) as GameObject;

		obj.name = nameId.ToString("00");

		obj.transform.parent = root.transform;

		obj.AddComponent<RacingGameKit.WayPointItem>();

		obj.GetComponent<RacingGameKit.WayPointItem>().SoftBrakeSpeed = 0f;

		obj.GetComponent<RacingGameKit.WayPointItem>().HardBrakeSpeed = 0f;

		obj.GetComponent<RacingGameKit.WayPointItem>().SeperatedWiders = true;

		obj.GetComponent<RacingGameKit.WayPointItem>().LeftWide = maxWidwLengt;

		obj.GetComponent<RacingGameKit.WayPointItem>().RightWide = maxWidwLengt;
	}

	void FixRotation(GameObject root) {

		int i = 0;

		// Each waypoint looks at the next one. After the loop, i is the last index, and that
		// waypoint looks back at the first so the loop closes. A single waypoint looks at itself.
		for (i = 0; i<root.transform.childCount - 1; i++) {

			root.transform.GetChild(i).LookAt(root.transform.GetChild(i + 1).position);
		}

		root.transform.GetChild(i).LookAt(root.transform.GetChild(0).position);
	}

	void SetSize(GameObject root) {

		int i = 0;

		for (i = 0; i<root.transform.childCount; i++) {

			RaycastHit hit;

			// A ray that misses, or that hits a collider whose name differs from
			// collisionObject's, leaves the width at maxWidwLengt.
			if( Physics.Raycast(root.transform.GetChild(i).position, root.transform.GetChild(i).right, out hit, maxWidwLengt) && collisionObject.name == hit.collider.name ) {

				root.transform.GetChild(i).GetComponent<RacingGameKit.WayPointItem>().RightWide = hit.distance;
			}

			if (Physics.Raycast(root.transform.GetChild(i).position, root.transform.GetChild(i).right * -1, out hit, maxWidwLengt) && collisionObject.name == hit.collider.name ) {

				root.transform.GetChild(i).GetComponent<RacingGameKit.WayPointItem>().LeftWide = hit.distance;
			}
		}
	}
}
