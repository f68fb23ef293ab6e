using System;
using System.Collections;
using UnityEngine;

/// <summary>Helpers that fill NGUI widgets: textures by resource path or from a URL.</summary>
public static partial class UtilForNGUI
{
	/// <summary>Sets the texture at the resource path on the widget.</summary>
	public static void SetTexture2(this UITexture tex, string path, Action<UITexture> onLoaded = null)
	{
		if (tex == null || string.IsNullOrEmpty(path))
			return;
		Texture texture = ResourceManager.Load<Texture>(path);
		if (texture == null)
		{
			GodLib.MLog.LogWarning("SetTexture2 no texture : " + path);
			return;
		}
		tex.mainTexture = texture;
		if (onLoaded != null)
			onLoaded(tex);
	}

	/// <summary>Downloads the picture at the URL into the widget.</summary>
	public static void SetTextureFromURL(UITexture tex, string url)
	{
		if (tex == null || string.IsNullOrEmpty(url))
			return;
		GameGlobal.Instance().StartCoroutine(CoSetTextureFromURL(tex, url));
	}

	public static void SetProfileImageFromURL(UITexture tex, string url)
	{
		SetTextureFromURL(tex, url);
	}

	static IEnumerator CoSetTextureFromURL(UITexture tex, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			GodLib.MLog.LogWarning("SetTextureFromURL " + url + " : " + www.error);
			yield break;
		}
		if (tex != null)
			tex.mainTexture = www.textureNonReadable;
	}
}
