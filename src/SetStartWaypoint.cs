/*
 * Renames the child waypoints so that startWaypoint becomes "01", and then wraps around. The
 * children are first sorted by their names read as integers. For example, children 1–5 with start
 * "3" are renamed 3→01, 4→02, 5→03, 1→04, 2→05.
 */
using UnityEngine;
using System.Collections.Generic;
public class SetStartWaypoint : MonoBehaviour {

	public GameObject startWaypoint;
	// Use this for initialization

	void Start(){
		var wayPointChilds = new List<Transform> ();
		var childs = this.transform.childCount;
		for(int i = 0 ; i < childs; i ++){
			wayPointChilds.Add(this.transform.GetChild(i));
		}
		wayPointChilds.Sort (delegate(Transform x, Transform y)
		{
			return int.Parse(x.name).CompareTo(int.Parse(y.name));
		});
		var countName = 1;
		// Assumes the names run 1..N without gaps, so that name minus one gives the sorted index.
		// A name that isn't an integer makes int.Parse throw.
		var startIndex = int.Parse(startWaypoint.name) - 1;
		for(int i = startIndex ; i < wayPointChilds.Count; i ++){
			wayPointChilds[i].name = countName.ToString ("00");
			countName ++;
		}
		for(int i = 0 ; i < startIndex; i ++){
			wayPointChilds[i].name = countName.ToString ("00");
			countName ++;
		}
	}
}
