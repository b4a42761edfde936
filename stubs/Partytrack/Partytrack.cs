// Stand-in for the Partytrack analytics SDK's Partytrack class: no analytics are sent; the calls are accepted.
public class Partytrack
{
	public static void sendEvent(string eventName)
	{
	}

	public static void sendPayment(string itemName, int itemNum, string itemPriceCurrency, double itemPrice)
	{
	}
}
