// Stand-in for spine-csharp 2.x Spine.SkeletonData (runtime not served by a registry): the animations a skeleton file names.
using System.Collections.Generic;

namespace Spine
{
	public class SkeletonData
	{
		public List<Animation> animations = new List<Animation>();
	}
}
