/*
 * Scrolls this object's main texture by an offset proportional to elapsed game time, on whichever
 * axes are switched on.
 */
using UnityEngine;

public class AnimatedOffset : MonoBehaviour {
	public float scrollSpeedX = 0.5f;
	public float scrollSpeedY = 0.5f;
	public bool onX = true;
	public bool onY = true;
	
	void  Update (){
		// The offset is total time times speed, not a per-frame step: speed 0.5 at 4 seconds gives
		// 2.0.
		float offsetX = Time.time * scrollSpeedX;
		float offsetY = Time.time * scrollSpeedY;
		
		if (onX && onY)
			renderer.material.SetTextureOffset ("_MainTex", new Vector2(offsetX, offsetY));
		else if (onX)
			renderer.material.SetTextureOffset ("_MainTex", new Vector2(offsetX, 0));
		else if (onY)
			renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, offsetY));
              
	}

}
