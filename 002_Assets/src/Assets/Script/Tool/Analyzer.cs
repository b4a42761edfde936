/*
 * Keeps one analytics object alive across scene loads. It forwards events and purchases to
 * Partytrack and logs every argument before each send.
 */
using UnityEngine;

/// <summary>
/// アナライザー用
/// </summary>
public class Analyzer: MonoBehaviour {

    // Use this for initialization
    void Start () {
        DontDestroyOnLoad(gameObject);

    }

	public void sendEventForPartyTrack(string eventId){
		Debug.Log (" [Analyzer] [sendEventForPartyTrack] eventId:" + eventId);
		Partytrack.sendEvent(eventId);
	}

	public void sendPurchaseForPartyTrack(string itemName, int itemNum, string code, double price){
		Debug.Log (" [Analyzer] [sendPurchaseForPartyTrack] itemName:" + itemName);
		Debug.Log (" [Analyzer] [sendPurchaseForPartyTrack] itemNum:" + itemNum);
		Debug.Log (" [Analyzer] [sendPurchaseForPartyTrack] code:" + code);
		Debug.Log (" [Analyzer] [sendPurchaseForPartyTrack] price:" + price);
		// The four purchase values are passed on unchanged and in the same order.
		Partytrack.sendPayment(itemName , itemNum , code , price);
	}

}
