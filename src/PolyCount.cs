using UnityEngine;

// Attach this to a GameObject to count the number of triangles of its meshes
// at startup.
//
// Useful for tracking where your poly increases come from.

public class PolyCount : MonoBehaviour {
	
	void Start (){
		int tris = 0;
		MeshFilter[] all = GetComponentsInChildren<MeshFilter>();
		
		
		foreach(MeshFilter MF in all){
			// The triangles array holds three indices per triangle, hence the division by 3 below.
			tris += MF.mesh.triangles.Length;

		}
		
		Debug.Log("Triangulos " + this.name + ": " + (tris/3).ToString());		
	}	
}
