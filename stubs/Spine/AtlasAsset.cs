// Stand-in for spine-unity 2.x AtlasAsset (runtime not served by a registry): the atlas text and materials of a skeleton.
using UnityEngine;

public class AtlasAsset : ScriptableObject
{
	public TextAsset atlasFile;
	public Material[] materials;
}
