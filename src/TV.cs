using UnityEngine;

/// <summary>
/// Every time seconds, sets the material's main texture to the next entry of images, going back to
/// the first after the last.
/// </summary>
public class TV : MonoBehaviour 
{
	public Material material;
	public Texture[] images;
	public float time;

	private int actual;
	// Use this for initialization
	void Start () 
	{
		InvokeRepeating ("ChangeImage", time, time);
		actual = 0;
	}

	private void ChangeImage()
	{
		actual++;
		if (actual == images.Length) 
		{
			actual = 0;	
		}

		material.mainTexture = images [actual];
	}
}
