using UnityEngine;

/// <summary>
/// Clipboard apis can be cross platform by using this library.
/// 
/// Example:
///     string clipBoard = UniClipboard.value;
///     or
///     UniClipboard.value = "Hello World?";
/// </summary>
public static class UniClipboard
{
	/// <summary>
	/// CopyAndPaste.
	/// We can use copy and paste apis by using this property.
	/// </summary>
	public static string value
	{
		// Every platform goes through the reflection-based PC helper.
		get {
            return UniClipboardHelper.PC.clipBoard;
		}
		set{
            UniClipboardHelper.PC.clipBoard = value;
		}
	}
}
