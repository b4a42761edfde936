/// <summary>
/// Holds the user id and device UUID as plain settable properties.
/// </summary>
public class TrnUserStatic
{
	public int TrnUserId
	{
		get;
		set;
	}

	public string DeviceUuid
	{
		get;
		set;
	}

	public TrnUserStatic ()
	{
	}
}
