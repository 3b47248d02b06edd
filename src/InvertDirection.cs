/*
 * Reverses the driving direction of the waypoints under this object at startup. It renumbers them
 * so that startWaypoint becomes 1 and the numbers run backwards, turns each one 180 degrees about
 * the up axis, and swaps its left and right widths to match the flipped heading.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvertDirection : MonoBehaviour {

	public GameObject startWaypoint;

	void Start() {

		List<Transform> items = new List<Transform>();

		int childCount = transform.childCount;

		int start = 0;

		for (int i =0; i<childCount; i++) {

			if (startWaypoint == transform.GetChild(i).gameObject) {
				
				// The name is parsed as a number and then used as a 1-based position in the
				// name-sorted list, so names should run 1 to N. A non-numeric name throws.
				start = int.Parse(transform.GetChild(i).name);
			}

			items.Add(transform.GetChild(i));
		}

		items.Sort(
			(Transform x, Transform y) => { return int.Parse(x.name).CompareTo(int.Parse(y.name)); } 
		); 

		int nameId = 1;

		// Example: with names 1 to 5 and start 3, the new names are 3→1, 2→2, 1→3, 5→4 and 4→5.
		for (int i = start; i > 0; i--) {

			items[i-1].name = nameId.ToString();

			nameId++;

		}

		for (int i = childCount; i>start; i--) {
		
			items[i-1].name = nameId.ToString();
			
			nameId++;
		}

		for (int i = 0; i<childCount; i++) {

			transform.GetChild(i).Rotate(Vector3.up, 180);
		}

		for (int i = 0; i<childCount; i++) {

			float tmp = transform.GetChild(i).GetComponent<RacingGameKit.WayPointItem>().LeftWide;

			transform.GetChild(i).GetComponent<RacingGameKit.WayPointItem>().LeftWide = transform.GetChild(i).GetComponent<RacingGameKit.WayPointItem>().RightWide;

			transform.GetChild(i).GetComponent<RacingGameKit.WayPointItem>().RightWide = tmp;

		}

	}

	void Update() {

	}

}
