/*
 * Draws TorinoTexture tinted black over the whole screen, fading from opaque to transparent over
 * FadeTime seconds while EnableFade is set. Update counts inTimer down and ends the fade, and
 * OnGUI reads the same timer for alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade : MonoBehaviour {

	public bool EnableFade;
	public Texture2D TorinoTexture;
	public bool UseCurveForFade;
	public AnimationCurve FadeCurve;
	private bool IsFadeDone = false;
	public float FadeTime = 3f;
	private Color color;
	private float inTimer;

	// Use this for initialization
	void Start () {
		inTimer = FadeTime;
	}
	
	// Update is called once per frame
	void Update () {
		if(!IsFadeDone && EnableFade)
		{
			inTimer = inTimer - Time.deltaTime;
			
			if(inTimer <= 0f)
			{
				IsFadeDone = true;
			}		
		}
		
	}
	
	void OnGUI()
	{
		if(!IsFadeDone && EnableFade)
		{
			GUI.depth = -1;
			color = Color.black;
			
			if(!UseCurveForFade)
			{
				// Alpha follows remaining time; with FadeTime 3 and 1.5 seconds left, alpha is
				// 0.5.
				color.a = Mathf.Lerp(0f, 1f, (inTimer/FadeTime));
			}
			else
			{
				// The curve is sampled from 1 down to 0.
				color.a = FadeCurve.Evaluate(inTimer/FadeTime);
			}
			
			GUI.color = color;
			
			GUI.DrawTexture (new Rect (0,0, Screen.width, Screen.height), TorinoTexture);
		}
		
	}
	
}
