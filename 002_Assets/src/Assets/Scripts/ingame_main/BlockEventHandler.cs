using UnityEngine;

/// <summary>
/// The touch on a block of the board (added on the block's collider): a click shows the block's info popup.
/// </summary>
public class BlockEventHandler : MonoBehaviour
{
	ingame_main _main;
	block_link _link;

	void Start()
	{
		_main = Object.FindObjectOfType<ingame_main>();
		Transform t = transform;
		while (t != null && _link == null)
		{
			_link = t.GetComponent<block_link>();
			t = t.parent;
		}
	}

	void OnClick()
	{
		if (_main == null || _link == null || !_main.IsEnableShowPopupBlockInfo)
			return;
		_main.StartCoroutine(_main.ShowBlockInfoPopup(true, _link.GetBlockID()));
	}
}
