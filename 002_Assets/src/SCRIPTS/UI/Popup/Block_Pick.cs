using UnityEngine;

/// <summary>
/// Touches on the board (a component of the ingame "MainMessage"): a touch that ends on a block picks it as the
/// target of the skill card in use while the skill card deck waits for a block (SkillCardHud.SKILL_PICK_PHASE.BLOCK_PICK),
/// and otherwise opens the block's info popup when the board allows it. The touched block is the one whose
/// region is nearest on the screen to the touch, within _pickRadius pixels.
/// </summary>
public class Block_Pick : MonoBehaviour
{
	public float _pickRadius = 60f;

	ingame_main _main = null;
	SkillCardHud _skillHud = null;

	public SkillCardHud SkilldHud
	{
		get { return _skillHud; }
		set { _skillHud = value; }
	}

	public void Init(ingame_main main)
	{
		_main = main;
	}

	void Update()
	{
		if (_main == null || !Input.GetMouseButtonUp(0))
			return;

		int blockID = FindBlockAt(Input.mousePosition);
		if (blockID < 0)
			return;

		if (_skillHud != null && _skillHud.SkillPickPhase == SkillCardHud.SKILL_PICK_PHASE.BLOCK_PICK)
		{
			_skillHud.OnClick_BlockPick(blockID);
		}
		else if (_main.IsEnableShowPopupBlockInfo)
		{
			StartCoroutine(_main.ShowBlockInfoPopup(true, blockID));
		}
	}

	/// <summary>The id of the block whose region is nearest to the screen point; -1 when none is near enough.</summary>
	int FindBlockAt(Vector3 screenPos)
	{
		Camera cam = Camera.main;
		if (cam == null)
			return -1;

		int found = -1;
		float best = _pickRadius;
		foreach (int blockID in _main.GetBlocks().Keys)
		{
			GameObject region = _main.GetRegion(blockID);
			if (region == null)
				continue;

			Vector3 pos = cam.WorldToScreenPoint(region.transform.position);
			float dist = Vector2.Distance(new Vector2(pos.x, pos.y), new Vector2(screenPos.x, screenPos.y));
			if (dist <= best)
			{
				best = dist;
				found = blockID;
			}
		}
		return found;
	}
}
