// Stand-in for NGUI 3.x NGUIText (library not served by a registry): only its text alignment values.
public static class NGUIText
{
	public enum Alignment { Automatic = 0, Left = 1 }
}
