// Stand-in for spine-csharp 2.x Spine.Animation (runtime not served by a registry): a named animation; there are no timelines to apply.
namespace Spine
{
	public class Animation
	{
		public string name;
		public float duration;

		public Animation(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}
	}
}
