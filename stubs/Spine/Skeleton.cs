// Stand-in for spine-csharp 2.x Spine.Skeleton (runtime not served by a registry): no bones are posed; it keeps the time it has run.
namespace Spine
{
	public class Skeleton
	{
		public float Time;

		public void Update(float delta)
		{
			Time += delta;
		}
	}
}
