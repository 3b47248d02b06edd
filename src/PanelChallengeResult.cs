/*
 * Shows the outcome of a challenge race and updates the local leaderboard, credits and
 * consumables. Create must run first. It loads the challenge from the Desafio key and picks the
 * result text and prize from the standing and the player's rank in GameManager.ChallengeResults.
 * It then fills up to six leaderboard rows, saves the user and reports a win online, storing
 * challengeLevel and feedDialog for CallFBFeed. When not logged in, CallFBFeed starts FB.Login,
 * and LoginCallback stores the user id, saves and calls CallFBFeed again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelChallengeResult : MonoBehaviour 
{
	public Text textResultado;
	public Text textTiempo;
	public Text textPremio;
	public Text textMainLabel;
	public RawImage[] imagesAmigos;
	public Text[] textNombreAmigos;
	public Text[] textTiempoAmigos;

	/// <summary>
	/// Same label in two colors: the second is shown only when a prize is credited, the first for
	/// every other outcome.
	/// </summary>
	string DESAFIO_INCOMPLETO = "<color=red>DESAFIO FINALIZADO</color>";
	string DESAFIO_COMPLETO = "<color=#00ffffff>DESAFIO FINALIZADO</color>";
	
	// FEED
	string FeedToId = string.Empty;
	string FeedLink = "http://www.game-site.example/play.html";
	string FeedLinkName = "QUATELIN Racing - Desafio";
	string FeedLinkCaption = "Hace click y fijate si podes superarme!!!";
	string FeedPicture = "http://images.game-site.example/facebook/";
	string FeedMediaSource = string.Empty;
	string FeedActionName = string.Empty;
	string FeedActionLink = string.Empty;
	string FeedReference = string.Empty;

	/// <summary>
	/// Set while a feed call is pending and cleared by Callback, so repeated clicks cannot start a
	/// second one.
	/// </summary>
	private bool dialogOpen;
	private string feedDialog = string.Empty;

	private ChallengeLevel challengeLevel;

	public void Create(float standing, float userTime)
	{
        int challengeId = PlayerPrefs.GetInt("Desafio");
        challengeLevel = ChallengeLevel.FindLevel(challengeId.ToString());
		// ChallengeLevels is indexed from 1, matching the id passed to FindLevel.
		Skin skin = Skin.FindSkin(GameManager.ChallengeLevels[challengeId - 1].defaultRacer);

        // Any standing other than 1 is a loss, with no leaderboard change and no prize.
        if (standing != 1)
        {
			textResultado.text = "NO LOGRASTE SUPERAR A " + skin.pilotName.ToUpper();
			feedDialog = "NO LOGRE SUPERAR A " + skin.pilotName.ToUpper();
			textTiempo.text = HudManager.FormatTime(userTime);
			textPremio.text = "$ 0";
			textMainLabel.text = DESAFIO_INCOMPLETO;
        }
        else
        {
			int indexToReplace = -1;
			bool updateTime = false;
			// Finds the player's entry by FacebookId, and with duplicates the last match wins.
			// updateTime is set only for a strictly faster time.
			for (int i = 0; i < GameManager.ChallengeResults.Count; i ++)
			{
				ChallengeResult result = GameManager.ChallengeResults[i];
				if (result.FacebookId == GameManager.Player.FacebookId)
				{
					indexToReplace = i;
					if (userTime < result.Time)
					{
						updateTime = true;
					}
				}
			}

			// Si esta en la lista y mejora el tiempo, actualizo el tiempo
			if (indexToReplace != -1 && updateTime)
			{
				GameManager.ChallengeResults[indexToReplace].Time = userTime;
			}
			// Si no esta en la lista lo agrego a la lista
			else if (indexToReplace == -1)
			{
				GameManager.ChallengeResults.Add(new ChallengeResult(GameManager.Player.FacebookId, GameManager.Player.Name + " " + GameManager.Player.SurName, userTime, GameManager.Player.Picture));
			}

			// Ascending sort, so index 0 holds the fastest time.
			GameManager.ChallengeResults.Sort(delegate(ChallengeResult x, ChallengeResult y)
			{
				return x.Time.CompareTo(y.Time);
			});

			// Zero-based rank of the player's entry after sorting.
			int finalPosition = 0;

			foreach (ChallengeResult item in GameManager.ChallengeResults)
			{
                if (item.FacebookId == GameManager.Player.FacebookId)
                {
                    break;
                }
                finalPosition++;
			}

            // An existing entry earns a prize only if its new rank is lower than its old index.
            // E.g. times 45, 52, 55, 60 with the player at index 3 running 50 sort to 45, 50, 52,
            // 55: rank 1 is less than 3, so GetPremio(1) credits 1800. The old index is taken
            // before sorting, so it matches the old rank only if the list was already in order.
            if(indexToReplace != -1)
            {
                if (updateTime)
                {
                    if (finalPosition < indexToReplace)
                    {
						textResultado.text = "SUPERASTE A " + skin.pilotName.ToUpper() + " Y MEJORASTE TU POSICION";
						feedDialog = "SUPERE A " + skin.pilotName.ToUpper() + " Y MEJORE MI POSICION";
						textTiempo.text = HudManager.FormatTime(userTime);
						textPremio.text = "$ " + GetPremio(finalPosition).ToString();
						textMainLabel.text = DESAFIO_COMPLETO;
						GameManager.Player.Credits += GetPremio(finalPosition);
                    }
                    else
                    {
						textResultado.text = "SUPERASTE A " + skin.pilotName.ToUpper() + " Y MEJORASTE TU TIEMPO, PERO QUEDASTE EN LA MISMA POSICION";
						feedDialog = "SUPERE A " + skin.pilotName.ToUpper() + " Y MEJORE MI TIEMPO";
						textTiempo.text = HudManager.FormatTime(userTime);
						textPremio.text = "$ 0";
						textMainLabel.text = DESAFIO_INCOMPLETO;
                    }
                }
                else
                {
					textResultado.text = "SUPERASTE A " + skin.pilotName.ToUpper() + " PERO NO MEJORASTE TU TUEMPO";
					feedDialog = "SUPERE A " + skin.pilotName.ToUpper();
					textTiempo.text = HudManager.FormatTime(userTime);
					textPremio.text = "$ 0";
					textMainLabel.text = DESAFIO_INCOMPLETO;
                }
            }
            else
            {
                // A new entry earns the prize for ranks 0 to 4; the feed text reports the
                // one-based rank in both branches.
                if (finalPosition < 5)
                {
                    textResultado.text = "SUPERASTE A " + skin.pilotName.ToUpper() + " Y QUEDASTE ENTRE LOS MEJORES 5";
					feedDialog = "SUPERE A " + skin.pilotName.ToUpper() + " Y QUEDE EN LA POSICION " + (finalPosition + 1).ToString();
                    textTiempo.text = HudManager.FormatTime(userTime);
                    textPremio.text = "$ " + GetPremio(finalPosition).ToString();
                    textMainLabel.text = DESAFIO_COMPLETO;
                    GameManager.Player.Credits += GetPremio(finalPosition);
                }
                else
                {
					textResultado.text = "SUPERASTE A " + skin.pilotName.ToUpper() + " PERO NO ESTAS ENTRE LOS MEJORES 5";
					feedDialog = "SUPERE A " + skin.pilotName.ToUpper() + " Y QUEDE EN LA POSICION " + (finalPosition + 1).ToString();
                    textTiempo.text = HudManager.FormatTime(userTime);
                    textPremio.text = "$ 0";
                    textMainLabel.text = DESAFIO_INCOMPLETO;
                }
            }
        }

		int indice = 0;
		// Rows stop after six entries, so the three arrays need at least as many elements as rows
		// shown.
		foreach (ChallengeResult item in GameManager.ChallengeResults)
		{
			textNombreAmigos[indice].text = (indice + 1).ToString() + "°\n" +  item.Name;
			textTiempoAmigos[indice].text = HudManager.FormatTime(item.Time);
			
			if (item.Picture != null)
			{
				// Copies the picture's pixels into a new RGB24 texture for this row.
				Texture2D newTex = new Texture2D(item.Picture.width, item.Picture.height, TextureFormat.RGB24, false);
				newTex.SetPixels(item.Picture.GetPixels());
				newTex.Apply();
				imagesAmigos[indice].texture = newTex;
				imagesAmigos[indice].color = Color.white;
			}

			indice++;
			if (indice == 6)
				break;
		}

		// Unlike ExitRace, this decrement has no Desafio check and runs for every outcome.
		if (GameManager.Player.Consumible1 != -1)	GameManager.Player.Consumible1--;
		if (GameManager.Player.Consumible2 != -1)	GameManager.Player.Consumible2--;
		if (GameManager.Player.Consumible3 != -1)	GameManager.Player.Consumible3--;
		if (GameManager.Player.Consumible4 != -1)	GameManager.Player.Consumible4--;
		if (GameManager.Player.Consumible5 != -1)	GameManager.Player.Consumible5--;

		GameManager.SaveUser();

		Debug.Log(standing);
		// Only a win is reported, and only when online.
		if (standing == 1 && GameManager.IsOnLine)
		{
			WebServiceManager webService = new WebServiceManager();
			webService.setChallengeAsync(challengeId, true, GameManager.Player.FacebookId, userTime, true);
		}
	}
	/// <summary>
	/// Ranks 0 to 4 pay 2000 down to 1200 in steps of 200; any other rank pays 0.
	/// </summary>
	int GetPremio (int finalPosition)
	{
		switch (finalPosition)
		{
			case 0:
				return 2000;
			case 1:
				return 1800;
			case 2:
				return 1600;
			case 3:
				return 1400;
			case 4:
				return 1200;
			default:
				return 0;
		}
	}

    public void CallFBFeed()
    {
		// When not logged in it starts the login and returns; LoginCallback calls this method
		// again on success.
		if (!FB.IsLoggedIn)
		{
            FB.Login("public_profile,email,user_friends", LoginCallback);
            return;
		}

        if (dialogOpen)
        {
            return;
        }

        dialogOpen = true;

		FB.Feed(
            toId: FeedToId,
            link: FeedLink,
            linkName: FeedLinkName,
            linkCaption: FeedLinkCaption,
            linkDescription: feedDialog,
            picture: FeedPicture + challengeLevel.circuit.ToString() + "_D.jpg",
            mediaSource: FeedMediaSource,
            actionName: FeedActionName,
            actionLink: FeedActionLink,
            reference: FeedReference,
            properties: null,
            callback: Callback
            );
    }

    /// <summary>
    /// Clears dialogOpen on every response, then logs the error, the response text or an
    /// empty-response note.
    /// </summary>
    protected void Callback(FBResult result)
    {
        dialogOpen = false;
        
        string resultMessage = null;
        if (!string.IsNullOrEmpty(result.Error))
        {
            resultMessage = "Error Response:\n" + result.Error;
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            resultMessage = "Success Response:\n" + result.Text;
        }
        else
        {
            resultMessage = "Empty Response\n";
        }
        if (resultMessage != null)
        {
            Debug.Log(resultMessage);
        }
    }
	
	/// <summary>
	/// On success it stores FB.UserId as the player's FacebookId and saves before retrying the
	/// feed; errors and cancellation only build a message.
	/// </summary>
	private void LoginCallback(FBResult result)
	{
		string resultMessage = null;
		if (result.Error != null)
		{
			resultMessage = "Error Response:\n" + result.Error;
		}
		else if (!FB.IsLoggedIn)
		{
			resultMessage = "Login cancelled by Player";
		} 
		else 
		{
			resultMessage = "Login was successful!";
			GameManager.Player.FacebookId = FB.UserId;
			GameManager.SaveUser();
			CallFBFeed();
		}
	}
}
