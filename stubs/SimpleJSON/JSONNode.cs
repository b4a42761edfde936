// Stand-in for the SimpleJSON library: 13 of the game's files import the namespace (`using SimpleJSON;`)
// but none uses any of its types, so it holds only the library's base type, empty.
namespace SimpleJSON
{
	/// <summary>
	/// Empty, unlike SimpleJSON's JSONNode, which parses and indexes JSON.
	/// </summary>
	public class JSONNode
	{
	}
}
