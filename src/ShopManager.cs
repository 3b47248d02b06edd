/*
 * Runs the shop. Start registers for Unibiller events, starts billing and fills the price labels.
 * Completed purchases add Credits and Gold, and typed coupon codes are redeemed through a web
 * service whose JSON reply sets the balances and a status text in codeText. Panel Up and Down
 * calls open and close the shop and the panel that opened it, which oppenerShop records. Every
 * balance change is followed by GameManager.SaveUser.
 */
using UnityEngine;
using System.IO;
using Unibill;
using Unibill.Impl;
using UnityEngine.UI;
using System;
using SimpleJSON;

public class ShopManager : MonoBehaviour
{
	public InputField codeText;
	public Text[] prices;
	/// <summary>
	/// Set by SetOppenerShop or DownShop. CloseShop reads its name, so one of those must run before
	/// it.
	/// </summary>
	private GameObject oppenerShop;

	public void SetOppenerShop(GameObject go)
	{
		this.oppenerShop = go;
	}

	public void DownShop(GameObject go)
	{
		codeText.text = string.Empty;
		this.oppenerShop = go;
		GetComponent<Panel> ().Down ();
	}

	public void CloseShop()
	{
		// A TopBar opener is left as it is; any other opener is lowered again while the shop goes
		// up.
		if (oppenerShop.name != "TopBar") 
		{
			oppenerShop.GetComponent<Panel> ().Down ();
		}
		GetComponent<Panel> ().Up ();
	}

	void Start() 
	{
		// This call is required.
		if( Resources.Load( "unibillInventory.json" ) == null )
		{
			Debug.LogError( "You must define your purchasable inventory within the inventory editor!" );
			gameObject.SetActive(false);
			return;
		}
		
		// Listen for events.  They must be un-registered when no longer needed,
		// or suffer Object-has-been-destroyed exceptions.
		Unibiller.onBillerReady += this.onBillerReady;
		Unibiller.onTransactionsRestored += this.onTransactionsRestored;
		Unibiller.onPurchaseCancelled += this.onCancelled;
		Unibiller.onPurchaseFailed += this.onFailed;
		Unibiller.onPurchaseCompleteEvent += this.onPurchased;
		Unibiller.onPurchaseDeferred += this.onDeferred;
		Unibiller.onDownloadProgressedEvent += ( PurchasableItem item, int progress ) => {
			Debug.Log( item.name + " " + progress );
		};
		Unibiller.onDownloadFailedEvent += ( PurchasableItem arg1, string arg2 ) => {
			Debug.LogError( arg2 );
		};
		Unibiller.onDownloadCompletedEventString += ( PurchasableItem obj, string dir ) => {
			Debug.Log( "Completed download: " + obj.name );
			foreach( var file in new DirectoryInfo( dir ).GetFiles() )
			{
				Debug.Log( file.Name );
				// Only files whose names end in "txt" and that are under 10000 bytes have their
				// contents logged.
				if( file.Name.EndsWith( "txt" ) && file.Length < 10000 )
				{
					Debug.Log( UtilUnibill.ReadAllText( file.FullName ) );
				}
			}
		};
		
		// Kick off the communication process with the billing service.
		Unibiller.Initialise();
		// Prices are read right after Initialise, from whatever AllPurchasableItems holds at that
		// point.
		initText();
	}

	void OnDestroy()
	{
		Unibiller.onBillerReady -= this.onBillerReady;
		Unibiller.onTransactionsRestored -= this.onTransactionsRestored;
		Unibiller.onPurchaseCancelled -= this.onCancelled;
		Unibiller.onPurchaseFailed -= this.onFailed;
		Unibiller.onPurchaseCompleteEvent -= this.onPurchased;
		Unibiller.onPurchaseDeferred -= this.onDeferred;
	}

	private void initText() {
		PurchasableItem[] storeEntries = Unibiller.AllPurchasableItems;

		// Fixed mapping: labels 0-2 show entries 3-5, labels 3-5 show entries 0-2, and labels 6-8
		// show entries 6-8. At least nine entries and nine labels are needed.
		prices[0].text = storeEntries[3].localizedPriceString;
		prices[1].text = storeEntries[4].localizedPriceString;
		prices[2].text = storeEntries[5].localizedPriceString;
		prices[3].text = storeEntries[0].localizedPriceString;
		prices[4].text = storeEntries[1].localizedPriceString;
		prices[5].text = storeEntries[2].localizedPriceString;
		prices[6].text = storeEntries[6].localizedPriceString;
		prices[7].text = storeEntries[7].localizedPriceString;
		prices[8].text = storeEntries[8].localizedPriceString;
	}

	public void Buy(string itemId)
	{
		// itemId must match an id in the inventory for the lookup to find an item.
		Unibiller.initiatePurchase( Unibiller.GetPurchasableItemById( itemId ) );
	}

	
	// Callback definitions below.
	private void onBillerReady( UnibillState state ) 
	{
		Debug.Log( "onBillerReady:" + state );
	}
	
	private void onTransactionsRestored( bool success ) 
	{
		Debug.Log( "Transactions restored." );
	}

	private void onPurchased( PurchaseEvent e)
	{
		Debug.Log( "Purchase OK: " + e.PurchasedItem.Id );
		// Each tier adds Credits, Gold, or both. For example "combo2" adds 4000 Credits and 5
		// Gold, the same as "cash2" plus "gold2". An unlisted id changes nothing but still saves.
		switch (e.PurchasedItem.Id) 
		{
		    case "cash1":
			GameManager.Player.Credits += 2000;
			break;
		case "cash2":
			GameManager.Player.Credits += 4000;
			break;
		case "cash3":
			GameManager.Player.Credits += 6000;
			break;
		case "gold1":
			GameManager.Player.Gold += 2;
			break;
		case "gold2":
			GameManager.Player.Gold += 5;
			break;
		case "gold3":
			GameManager.Player.Gold += 8;
			break;
		case "combo1":
			GameManager.Player.Credits += 2000;
			GameManager.Player.Gold += 2;
			break;
		case "combo2":
			GameManager.Player.Credits += 4000;
			GameManager.Player.Gold += 5;
			break;
		case "combo3":
			GameManager.Player.Credits += 6000;
			GameManager.Player.Gold += 8;
			break;
		}
		GameManager.SaveUser ();
	}
	
	private void onCancelled( PurchasableItem item )
	{
		Debug.Log( "Purchase cancelled: " + item.Id );
	}
	
	private void onDeferred( PurchasableItem item )
	{
		Debug.Log( "Purchase deferred blud: " + item.Id );
	}
	
	private void onFailed( PurchasableItem item )
	{
		Debug.Log( "Purchase failed: " + item.Id );
	}

	public void ProcesarCodigo()
	{
		string codigoS = codeText.text;
		// Removes spaces, dots, hyphens and apostrophes, so "AB-12 3" becomes "AB123".
		codigoS = codigoS.Replace (" ", string.Empty);
		codigoS = codigoS.Replace (".", string.Empty);
		codigoS = codigoS.Replace ("-", string.Empty);
		codigoS = codigoS.Replace ("'", string.Empty);
		
		try 
		{
			if(GameManager.IsOnLine)
			{
				WebServiceManager webService = new WebServiceManager();
				// The handler is attached before the call starts; the reply comes back through
				// useCuponCompleted and then ProcesarCodigoResponse.
				webService.useCouponCompleted += new useCouponCompletedEventHandler(useCuponCompleted);
				webService.useCouponAsync(GameManager.Player.Id , true, codigoS);
			}
			else
			{ 
				codeText.text = "SIN CONEXION.";
			}
		} 
		catch (Exception e)
		{
			Debug.Log(e.Message);
			Debug.Log(e.Source);
			codeText.text = "ERROR. INTENTE MAS TARDE";
		}
	}
	
	public void useCuponCompleted(object sender, useCouponCompletedEventArgs e)
	{
		ProcesarCodigoResponse(e.Result);
	}
	
	public void ProcesarCodigoResponse(string response)
	{
		var node = JSONNode.Parse(response);
		// The response code arrives as a number and is cast to ServerResponseCode to pick the
		// message below.
		ServerResponseCode codigoRespuesta = (ServerResponseCode)int.Parse (node ["codigoRespuesta"]);	
		Debug.Log (node);	
		if (codigoRespuesta == ServerResponseCode.OK) 
		{
			// The reply gives both amounts, which are added to the current balances before saving.
			int cantidadCash = int.Parse (node ["cantidadCash"]);	
			int cantidadGold = int.Parse (node ["cantidadGold"]);	
			GameManager.Player.Credits += cantidadCash;
			GameManager.Player.Gold += cantidadGold;
			GameManager.SaveUser ();
			codeText.text = "CODIGO ACEPTADO";
		} else if (codigoRespuesta == ServerResponseCode.COUPON_NOT_AVAILABLE) 
		{
			codeText.text = "CUPON NO DISPONIBLE";
		} 
		else if (codigoRespuesta == ServerResponseCode.COUPON_NOT_ENABLE) 
		{
			codeText.text = "CUPON NO HABILITADO";
		} 
		else if (codigoRespuesta == ServerResponseCode.COUPON_NOT_FOUND) 
		{
			codeText.text = "CUPON NO ENCONTRADO";
		} 
		else if (codigoRespuesta == ServerResponseCode.COUPON_USED) 
		{
			codeText.text = "CUPON YA USADO";
		} 
		else 
		{
			codeText.text = "ERROR. INTENTE MAS TARDE";
		}
	}
}
