/*
 * Draws a full-screen texture over the view with audio muted until FadeIn is called. It then fades
 * the texture out while raising the listener volume, and finally removes itself.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour 
{
	public Texture2D blackTexture;
	private bool fade;
	private float alphaFadeValue = 1f;

	private void Awake()
	{
		AudioListener.volume = 0;
	}

	public void FadeIn()
	{
		fade = true;
	}

	private void OnGUI()
	{
		if (fade)
		{
			// Each OnGUI call lowers alpha by deltaTime/5, and volume is set to 1 minus alpha.
			alphaFadeValue -= Mathf.Clamp01(Time.deltaTime / 5f );
			GUI.color = new Color(255, 255, 255, alphaFadeValue);
			AudioListener.volume = 1f - alphaFadeValue;
		}

		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackTexture);

		if (GUI.color.a <= 0f)
		{
			AudioListener.volume = 1f;
			Destroy(this);
		}
	}
}
