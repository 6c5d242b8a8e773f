/*
 * Starts in-app purchases of five pack sizes, through AmazonIAP when the static isAmazonPlatform
 * is set and through GPaymnetManagerExample otherwise. Awake prepares the chosen store: the Amazon
 * path requests item data for all five Amazon IDs, and the other path calls init. Each pack method
 * sends the matching product ID to the same store. Purchase results are not handled in this class.
 */
using UnityEngine;

public class PurchaseMgr : MonoBehaviour 
{
	public const string AMAZON_ONE_PACK     = "com.killabamazon.skycraft.butter100";
	public const string AMAZON_THREE_PACK     = "com.killabamazon.skycraft.butter300";
	public const string AMAZON_SIX_PACK     = "com.killabamazon.skycraft.butter600";
	public const string AMAZON_THIRTY_PACK     = "com.killabamazon.skycraft.butter3000";
	public const string AMAZON_EITHGTY_PACK     = "com.killabamazon.skycraft.butter8000";
	
	public const string ANDROID_ONE_PACK = "com.garralia.skycraftpro.butter100";
	public const string ANDROID_THREE_PACK = "com.garralia.skycraftpro.butter300";
	public const string ANDROID_SIX_PACK = "com.garralia.skycraftpro.butter600";
	public const string ANDROID_THIRTY_PACK = "com.garralia.skycraftpro.butter3000";
	public const string ANDROID_EITHGTY_PACK = "com.garralia.skycraftpro.butter8000";
	
	/// <summary>
	/// Read in Awake and again in each pack method, so it has to be set before this component
	/// wakes. Otherwise the store prepared in Awake and the one purchased from differ.
	/// </summary>
	public static bool isAmazonPlatform = false;


	void Awake()
	{
		if(isAmazonPlatform)
			AmazonIAP.initiateItemDataRequest( new string[] { AMAZON_ONE_PACK, AMAZON_THREE_PACK, AMAZON_SIX_PACK, AMAZON_THIRTY_PACK, AMAZON_EITHGTY_PACK } );
		else
			GPaymnetManagerExample.init();
	}

	void OnePack()
	{
		if(isAmazonPlatform)
		{
			// On Amazon, each purchase request is followed at once by a user ID request.
			AmazonIAP.initiatePurchaseRequest(AMAZON_ONE_PACK);
			AmazonIAP.initiateGetUserIdRequest();
		}
		else
			GPaymnetManagerExample.purchase(ANDROID_ONE_PACK);
	}

	void ThreePack()
	{
		if(isAmazonPlatform)
		{
			AmazonIAP.initiatePurchaseRequest(AMAZON_THREE_PACK);
			AmazonIAP.initiateGetUserIdRequest();
		}
		else
			GPaymnetManagerExample.purchase(ANDROID_THREE_PACK);
	}

	void SixPack()
	{
		if(isAmazonPlatform)
		{
			AmazonIAP.initiatePurchaseRequest(AMAZON_SIX_PACK);
			AmazonIAP.initiateGetUserIdRequest();
		}
		else
			GPaymnetManagerExample.purchase(ANDROID_SIX_PACK);
	}

	void ThirtyPack()
	{
		if(isAmazonPlatform)
		{
			AmazonIAP.initiatePurchaseRequest(AMAZON_THIRTY_PACK);
			AmazonIAP.initiateGetUserIdRequest();
		}
		else
			GPaymnetManagerExample.purchase(ANDROID_THIRTY_PACK);
	}

	void EightPack()
	{
		if(isAmazonPlatform)
		{
			AmazonIAP.initiatePurchaseRequest(AMAZON_EITHGTY_PACK);
			AmazonIAP.initiateGetUserIdRequest();
		}
		else
			GPaymnetManagerExample.purchase(ANDROID_EITHGTY_PACK);
	}

	void RestorePurchases()
	{
	}
}
