// Stand-in for the Live2D Cubism 2 SDK's live2d.Live2D and live2d.UtSystem (renderer not rebuilt, nothing is drawn):
// init() and the SDK's user clock that LAppLive2DManager advances each frame.
namespace live2d
{
	public class Live2D
	{
		/// <summary>
		/// Empty here, whereas the SDK's init sets up the Live2D library before any model is
		/// loaded.
		/// </summary>
		public static void init()
		{
		}
	}

	public class UtSystem
	{
		static long userTimeMSec;

		public static long getUserTimeMSec()
		{
			return userTimeMSec;
		}

		public static void setUserTimeMSec(long t)
		{
			userTimeMSec = t;
		}
	}
}
