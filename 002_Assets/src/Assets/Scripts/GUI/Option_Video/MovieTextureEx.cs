using UnityEngine;

/// <summary>The game's movie player: the opening movie plays on this texture.</summary>
public partial class MovieTextureEx : MonoBehaviour
{
	public MMT.MobileMovieTexture movieTexture;
	public bool _SkipMovie;
}
