// Stand-in for spine-unity 2.x SkeletonDataAsset (runtime not served by a registry): a skeleton's JSON and atlases; GetSkeletonData
// reads the animation names from the JSON's "animations" object (each lasting Spine.AnimationState.Duration).
using System.Text.Json;
using UnityEngine;
using Spine;

public class SkeletonDataAsset : ScriptableObject
{
	public AtlasAsset[] atlasAssets;
	public TextAsset skeletonJSON;
	public string[] fromAnimation;
	public string[] toAnimation;

	public SkeletonData GetSkeletonData(bool quiet)
	{
		SkeletonData data = new SkeletonData();
		if (skeletonJSON == null) return data;
		using (JsonDocument doc = JsonDocument.Parse(skeletonJSON.text))
		{
			JsonElement animations;
			if (doc.RootElement.TryGetProperty("animations", out animations))
			{
				foreach (JsonProperty a in animations.EnumerateObject()) data.animations.Add(new Spine.Animation(a.Name, Spine.AnimationState.Duration));
			}
		}
		return data;
	}
}
