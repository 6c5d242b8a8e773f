/*
 * Initializes the ad plugin with vungleID and plays a modal ad on awake, then signals resume at
 * start.
 */
using UnityEngine;

public class VungleUse : MonoBehaviour {

	public const string vungleID = "YOUR_VUNGLE_APP_ID";

	void Awake () {
		VungleAndroid.init (vungleID);
		VungleAndroid.playModalAd (true);
	}
	
	void Start () {
		VungleAndroid.onResume ();
	}
}
