/*
 * Looks up string values by key in an inspector-serialized array of pairs. The search is linear,
 * and the first matching key wins. A missing array, an empty array or a missing key gives an empty
 * string or 0.
 */
using UnityEngine;

public class KeyValueData : MonoBehaviour 
{
	[System.Serializable]
	public struct KV
	{
		public string key;
		public string value;
	}

	public KV[] _KV = null;

	public KeyValueData()
	{
	}

	public string Value(string key)
	{
		if(null == _KV || 0 == _KV.Length)
		{
			return string.Empty;
		}

		int keyIndex = System.Array.FindIndex(_KV, x => x.key == key);
		if(-1 == keyIndex)
		{
			return string.Empty;
		}

		return _KV[keyIndex].value;
	}


	public int AsInt(string key)
	{
		if(null == _KV || 0 == _KV.Length)
		{
			return 0;
		}

		int keyIndex = System.Array.FindIndex(_KV, x => x.key == key);
		if(-1 == keyIndex)
		{
			return 0;
		}
		
		int ret;
		// A failed parse leaves ret at 0, so "abc" gives 0. The current culture applies here.
		int.TryParse(_KV[keyIndex].value, out ret);
		return ret;
	}
	
	public float AsFloat(string key)
	{
		if(null == _KV || 0 == _KV.Length)
		{
			return 0;
		}
		
		int keyIndex = System.Array.FindIndex(_KV, x => x.key == key);
		if(-1 == keyIndex)
		{
			return 0;
		}
		
		float ret;
		// Parsing uses the invariant culture and allows thousands separators, so "1,234.5" gives
		// 1234.5.
		float.TryParse(_KV[keyIndex].value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out ret);
		return ret;
	}
}
