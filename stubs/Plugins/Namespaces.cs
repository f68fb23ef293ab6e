// Stand-in of outside libraries whose namespaces the game's files import but whose types they never call
// (Prime31 plugins, Mplatform, NHN's Gpm.Ui, Damage Numbers Pro, EasyMotion, Unity's Standard Assets
// image effects): each namespace holds one internal marker that makes it exist.
namespace Prime31
{
	internal static class NamespaceMarker { }
}

namespace Mplatform
{
	internal static class NamespaceMarker { }
}

namespace Gpm.Ui
{
	internal static class NamespaceMarker { }
}

namespace DamageNumbersPro
{
	internal static class NamespaceMarker { }
}

namespace EasyMotion
{
	internal static class NamespaceMarker { }
}

namespace UnityStandardAssets.ImageEffects
{
	internal static class NamespaceMarker { }
}

// Stand-in of the Mobile Movie Texture plugin (namespace MMT): a movie that never plays here.
namespace MMT
{
	public class MobileMovieTexture : UnityEngine.MonoBehaviour
	{
		public double PlayPosition { get; set; }
		public bool IsPlaying { get; set; }
	}

	public class MobileMovieManager : UnityEngine.MonoBehaviour
	{
		public static MobileMovieManager Instance { get; set; }
		public int PlayingMovieCount { get; set; }
	}
}

/// <summary>Stand-in of the FXMaker effect package's material helper: a mask only changes what is drawn,
/// and nothing is drawn here.</summary>
public static class NgMaterial
{
	public static void SetMaskTexture(UnityEngine.Material material, bool enable, UnityEngine.Texture texture)
	{
	}
}
