using System.Collections.Generic;
using SimpleJSON;
using GodLib;

namespace Aether.Facebook
{
	/// <summary>
	/// A Facebook friend of the owner as the Graph API describes him (/me/friends?fields=id,picture,name):
	/// his Facebook id, his name and the address of his picture.
	/// </summary>
	public class FacebookUserInfo
	{
		public string id = string.Empty;
		public string name = string.Empty;
		public string picture_url = string.Empty;

		/// <summary>Reads one entry: {"id", "name", "picture": {"data": {"url"}}}.</summary>
		public static FacebookUserInfo FromJson(JSONNode node)
		{
			FacebookUserInfo info = new FacebookUserInfo();
			info.id = node["id"].Value;
			info.name = node["name"].Value;
			info.picture_url = node["picture"]["data"]["url"].Value;
			return info;
		}

		/// <summary>Reads a Graph answer {"data": [...]} into a map by Facebook id; a bad answer gives an empty map.</summary>
		public static bool ParseToMap(string rawResult, out Dictionary<string, FacebookUserInfo> map)
		{
			map = new Dictionary<string, FacebookUserInfo>();
			JSONNode root;
			try
			{
				root = JSON.Parse(rawResult);
			}
			catch (System.Exception e)
			{
				MLog.LogError("FacebookUserInfo.ParseToMap: " + e.Message);
				return false;
			}
			if (root == null)
				return false;

			foreach (JSONNode node in root["data"].Childs)
			{
				FacebookUserInfo info = FromJson(node);
				if (string.IsNullOrEmpty(info.id))
					continue;
				map[info.id] = info;
			}
			return true;
		}
	}
}
