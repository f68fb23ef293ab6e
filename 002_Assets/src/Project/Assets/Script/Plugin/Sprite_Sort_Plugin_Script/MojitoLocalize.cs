using UnityEngine;

namespace Mojito
{
	/// <summary>Localizes the label it sits on: the text of its string key, with the values given.</summary>
	public class MojitoLocalize : MonoBehaviour
	{
		public string key;

		public void OnLocalize(params object[] args)
		{
			UILabel label = GetComponent<UILabel>();
			if (label == null)
				return;
			if (string.IsNullOrEmpty(key))
				key = label.text;
			label.text = StringManager.Instance().GetString(key, args);
		}
	}
}
