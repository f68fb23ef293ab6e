using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Runs when a movie list has played to its end.</summary>
public delegate void PlayMovieComplete();

/// <summary>
/// MovieTextureEx, the movie list: the gacha and option screens load a list of movies, play them one after the
/// other on the movie plane and are told at the end; the plane's size and position are kept. A movie has no picture
/// here: each one ends at the next frame.
/// </summary>
public partial class MovieTextureEx
{
	readonly List<string> _movieList = new List<string>();
	PlayMovieComplete _onComplete;
	Coroutine _playing;

	/// <summary>The movie playing now; empty when none.</summary>
	public string _CurrentMovie = string.Empty;

	/// <summary>The plane's scale and position (ResizePlane*, SetPlanePos).</summary>
	public Vector3 _PlaneScale = Vector3.one;
	public Vector2 _PlanePos = Vector2.zero;

	public bool IsPlaying
	{
		get { return !string.IsNullOrEmpty(_CurrentMovie); }
	}

	/// <summary>Takes the movies to play (their file names) and what runs when the last one ends.</summary>
	public void LoadMovieList(IEnumerable<string> movies, PlayMovieComplete onComplete)
	{
		StopMovie();
		_movieList.Clear();
		if (movies != null)
			_movieList.AddRange(movies);
		_onComplete = onComplete;
	}

	/// <summary>Plays the loaded movies one after the other, then runs the completion.</summary>
	public void PlayMovieList()
	{
		StopMovie();
		_playing = StartCoroutine(CoPlayMovieList());
	}

	IEnumerator CoPlayMovieList()
	{
		foreach (string movie in _movieList.ToArray())
		{
			if (_SkipMovie)
				break;
			_CurrentMovie = movie;
			if (movieTexture != null)
				movieTexture.IsPlaying = true;
			GodLib.MLog.Log("MovieTextureEx play " + movie);
			yield return null;
			if (movieTexture != null)
				movieTexture.IsPlaying = false;
		}
		_CurrentMovie = string.Empty;
		_playing = null;
		PlayMovieComplete onComplete = _onComplete;
		_onComplete = null;
		if (onComplete != null)
			onComplete();
	}

	/// <summary>Stops the movie list without its completion.</summary>
	public void StopMovie()
	{
		if (_playing != null)
		{
			StopCoroutine(_playing);
			_playing = null;
		}
		if (movieTexture != null)
			movieTexture.IsPlaying = false;
		_CurrentMovie = string.Empty;
	}

	/// <summary>Sizes the plane as the common (gacha) movies want it: the whole screen.</summary>
	public void ResizePlaneByCommonMovie()
	{
		_PlaneScale = Vector3.one;
		transform.localScale = _PlaneScale;
	}

	/// <summary>Sizes the plane by the factors.</summary>
	public void ResizePlanePatch(float x, float y, float z)
	{
		_PlaneScale = new Vector3(x, y, z);
		transform.localScale = _PlaneScale;
	}

	public void SetPlanePos(float x, float y)
	{
		_PlanePos = new Vector2(x, y);
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
	}
}
