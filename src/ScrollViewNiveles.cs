/*
 * Sets up the level-select scroll view and posts an FB feed entry. Start picks one of four level
 * pages from FinishedLevels using the thresholds 15, 35 and 65. It shows that page in the
 * ScrollRect and scrolls it so the player's progress is in view. It also greys out the toggles of
 * pages not yet reached and checks the current one. CallFBFeed logs in first when needed.
 * LoginCallback saves the user id and calls CallFBFeed again, and dialogOpen blocks repeat posts
 * until Callback runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollViewNiveles : MonoBehaviour 
{
	public GameObject[] contents;
	public GameObject[] toggles;
	public GameObject level151;
	string FeedToId = string.Empty;
	string FeedLink = "http://www.game-site.example/play.html";
	string FeedLinkName = "QUATELIN Racing";
	string FeedLinkCaption = "Hace click y fijate si podes superarme!!!";
	string FeedPicture = "http://images.game-site.example/facebook/LEVEL151.png";
	string FeedMediaSource = string.Empty;
	string FeedActionName = string.Empty;
	string FeedActionLink = string.Empty;
	string FeedReference = string.Empty;
	/// <summary>
	/// True from the moment a feed call starts until Callback runs.
	/// </summary>
	bool dialogOpen;

	void Start()
	{
		if (GameManager.Player.FinishedLevels < 15)
		{
			SetContent(contents[3]);
			Vector2 pos = contents[3].GetComponent<RectTransform> ().anchoredPosition;
			// Each level card is 350 units wide, so with 10 finished levels x becomes -3500.
			pos.x = -(GameManager.Player.FinishedLevels * 350);
			contents[3].GetComponent<RectTransform> ().anchoredPosition = pos;

			LockToggle (toggles [2]);
			LockToggle (toggles [1]);
			LockToggle (toggles [0]);
			ActiveToogle (toggles [3]);
		} else if (GameManager.Player.FinishedLevels < 35) 
		{
			SetContent(contents[2]);
			Vector2 pos = contents[2].GetComponent<RectTransform> ().anchoredPosition;
			// This page starts at level 15, so with 20 finished levels x becomes -(5 * 350) =
			// -1750.
			pos.x = -((GameManager.Player.FinishedLevels - 15) * 350);
			contents[2].GetComponent<RectTransform> ().anchoredPosition = pos;
			
			LockToggle (toggles [1]);
			LockToggle (toggles [0]);
			ActiveToogle (toggles [2]);
		} else if (GameManager.Player.FinishedLevels < 65) 
		{
			SetContent(contents[1]);
			Vector2 pos = contents[1].GetComponent<RectTransform> ().anchoredPosition;
			pos.x = -((GameManager.Player.FinishedLevels - 35) * 350);
			contents[1].GetComponent<RectTransform> ().anchoredPosition = pos;
			
			LockToggle (toggles [0]);
			ActiveToogle (toggles [1]);
		} else
		{
			SetContent(contents[0]);
			Vector2 pos = contents[0].GetComponent<RectTransform> ().anchoredPosition;
			pos.x = -((GameManager.Player.FinishedLevels - 65) * 350);
			contents[0].GetComponent<RectTransform> ().anchoredPosition = pos;

			ActiveToogle (toggles [0]);

			// Only at exactly 150 finished levels is the extra level151 entry shown, and the page
			// is widened by one 350-unit card to make room for it.
			if(GameManager.Player.FinishedLevels == 150)
			{
				level151.SetActive(true);
				RectTransform rt = contents[0].GetComponent(typeof(RectTransform)) as RectTransform;
				rt.sizeDelta = new Vector2(rt.sizeDelta.x + 350, rt.sizeDelta.y);
			}
		}
	}

	/// <summary>
	/// Hides every other page, shows go and makes it the ScrollRect content when it has a
	/// RectTransform; go must not be null.
	/// </summary>
	public void SetContent(GameObject go)
	{
		foreach(GameObject childGo in contents)
		{
			if (childGo != go)
			{
				childGo.SetActive(false);
			}
		}
		
		go.SetActive(true);
		if (go.GetComponent<RectTransform>() != null)
		{
			GetComponent<ScrollRect>().content = go.GetComponent<RectTransform>();
		}
	}

	/// <summary>
	/// Relies on child objects named "ImageLock" and "Background". Disabling the Toggle component
	/// keeps the user from selecting the page.
	/// </summary>
	void LockToggle(GameObject toogle)
	{
		toogle.transform.FindChild ("ImageLock").gameObject.SetActive (true);
		toogle.transform.FindChild ("Background").GetComponent<Image> ().color = Color.gray;
		toogle.GetComponent<Toggle> ().enabled = false;
	}

	/// <summary>
	/// Turns inspector listeners off while isOn is set, so checking the toggle from code fires none
	/// of them. Afterwards every listener is set to RuntimeOnly, whatever its earlier state was.
	/// </summary>
	void ActiveToogle(GameObject toogle)
	{
		for (int i = 0; i < toogle.GetComponent<Toggle> ().onValueChanged.GetPersistentEventCount(); i++) 
		{
			toogle.GetComponent<Toggle> ().onValueChanged.SetPersistentListenerState (i, UnityEventCallState.Off);
		}
		toogle.GetComponent<Toggle> ().isOn = true;
		for (int i = 0; i < toogle.GetComponent<Toggle> ().onValueChanged.GetPersistentEventCount(); i++) 
		{
			toogle.GetComponent<Toggle> ().onValueChanged.SetPersistentListenerState (i, UnityEventCallState.RuntimeOnly);
		}
	}

	public void CallFBFeed()
	{
		// If not logged in, this call only starts login; the post happens later, when
		// LoginCallback calls this method again.
		if (!FB.IsLoggedIn)
		{
			FB.Login ("public_profile,email,user_friends", LoginCallback);
			return;
		}
		
		// Ignores repeat presses while a feed call is still waiting for Callback.
		if (dialogOpen)
		{
			return;
		}
		
		dialogOpen = true;
		string logText = "LOGRE COMPLETAR TODOS LOS NIVELES DEL JUEGO";
		Dictionary<string, string[]> feedParams = null;
		FB.Feed (
			toId: FeedToId,
			link: FeedLink,
			linkName: FeedLinkName,
			linkCaption: FeedLinkCaption,
			linkDescription: logText,
			picture: FeedPicture,
			mediaSource: FeedMediaSource,
			actionName: FeedActionName,
			actionLink: FeedActionLink,
			reference: FeedReference,
			properties: feedParams,
			callback: Callback );
	}
	
	protected void Callback(FBResult result)
	{
		// Clears the guard first, so a new post is allowed whether this result is an error, a
		// success or empty.
		dialogOpen = false;
		string logText = null;
		if (!string.IsNullOrEmpty(result.Error)) 
		{
			logText = "Error Response:\n" + result.Error;
		}
		else if (!string.IsNullOrEmpty(result.Text))
		{
			logText = "Success Response:\n" + result.Text;
		}
		else 
		{
			logText = "Empty Response\n";
		}
		
		if (logText != null)
		{
			Debug.Log (logText);
		}
	}
	
	/// <summary>
	/// On success it stores FB.UserId in the player record and saves it before retrying CallFBFeed,
	/// which then gets past the login check. On error or cancel it only builds a message.
	/// </summary>
	void LoginCallback(FBResult result) 
	{
		string logText = null;
		if (result.Error != null) 
		{
			logText = "Error Response:\n" + result.Error;
		} 
		else if (!FB.IsLoggedIn) 
		{
			logText = "Login cancelled by Player";
		} 
		else 
		{
			logText = "Login was successful!";
			GameManager.Player.FacebookId = FB.UserId;
			GameManager.SaveUser();
			
			CallFBFeed();
		}
	}
}
