// The inventory screens' prefabs (characters, dice, skill cards): the objects their code finds by searching.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Host
	{
		static partial void RegisterInventoryPrefabs()
		{
			// the characters' lobby models: the mount their shadow stands on (GUIcharacter.Refresh3DCharacter)
			foreach (int id in new[] { 1, 2, 3, 5, 6, 7 })	// the characters of the item table
			{
				string name = "char_0" + id + "_lobby";
				Resources.RegisterPrefab("Model/character/char_0" + id + "/" + name, () => BuildPrefab(name, new[] { "shadow_mount" }, true));
			}
			// the skill card screen's inventory list: a vertical scroll view whose panel shows two lines of four cards at once (the grid
			// lays out the lines in view and the next one: UISkillGridReuse)
			Resources.RegisterPrefab("UI/Prefab/OutGame/Skill_UI_Root", () =>
			{
				var root = BuildPrefab("Skill_UI_Root", new[] { "Anchor/Right/ScrollView/ScrollView:UIScrollView", "Anchor/Right/ScrollView/ScrollView:UIPanel",
					"Anchor/Right/ScrollView/ScrollView/Grid:UIGrid" }, true);
				var list = root.transform.Find("Anchor/Right/ScrollView/ScrollView");
				list.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
				list.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 800f, 560f);
				var grid = list.Find("Grid").GetComponent<UIGrid>();
				grid.maxPerLine = 4;
				grid.cellHeight = 280f;
				return root;
			});
			// popups whose buttons are bound by name when they wake (UIRootEx: OnButton_<name>); the rest is found later
			Popup("Dice_Dust_Compose_Popup", "RightInfo/DiceDust/btnCompose:UIButton", "btnClose:UIButton");
			Popup("Dice_Dust_Inven_Popup");
			// the dust gacha's result: its touch area and close button, the dust's labels and picture, and its animation (a blank clip)
			Resources.RegisterPrefab("UI/Prefab/OutGame/Dice_Dust_Gacha_Result_Popup", () =>
			{
				var root = BuildPrefab("Dice_Dust_Gacha_Result_Popup", new[] { "TouchArea:UIButton", "btn_close:UIButton", "dust_up/Label:UILabel",
					"pop/img_piece:UITexture", "pop/piece_count/num:UILabel", "pop/name_box/dice_piece_label:UILabel" });
				root.AddComponent<Animation>();
				return root;
			});
			Popup("Character_Book_Popup", "btn_close:UIButton");
			Popup("Skill_Large_Popup");
			Popup("Character_Special_Ability_Popup", "btn_close:UIButton", "tab1:UIButton", "tab2:UIButton", "tab3:UIButton");
			Popup("Skillcard_Book_Popup", "btn_close:UIButton", "button/button_01:UIButton", "button/button_02:UIButton", "button/button_03:UIButton",
				"button/button_04:UIButton", "button/button_05:UIButton", "button/button_06:UIButton");
			Popup("Skillcard_Detail_Popup", "btn_close:UIButton");
			Popup("Dice_Dust_Sell_Popup", "DiceDustSell/btn_plus:UIButton", "btn_sell:UIButton", "btn_close:UIButton");
			// the dice dust gacha screen: its ticket buttons, and the machine (Anchor) with the parts its controls find when they wake
			Resources.RegisterPrefab("UI/Prefab/OutGame/DiceGacha_UI_Root", () =>
			{
				var objects = new List<string> { "Anchor/GridButton:UIGrid", "Anchor/GridButton/btn_normal:UIButton", "Anchor/GridButton/btn_premium:UIButton",
					"Anchor/GridButton/btn_vip:UIButton", "Anchor/btn_skip:UIButton", "AnchorTop/btn_back:UIButton", "Anchor/text_eff/main/good",
					"Anchor/text_eff/main/great", "Anchor/text_eff/main/fantastic" };
				foreach (var number in new[] { "num_01_ani", "num_02_ani" })
					objects.AddRange(new[] { "Anchor/Gacha_machine/Count/" + number + "/number:UILabel", "Anchor/Gacha_machine/Count/" + number + "/number_next:UILabel",
						"Anchor/Gacha_machine/Count/" + number + ":DiceDustGachaNumberFliper" });
				for (int i = 0; i < 10; i++)
					objects.Add("Anchor/Gacha_machine/Gauge/Slider_" + i + ":UISlider");
				objects.AddRange(new[] { "Anchor/Gacha_machine/Gauge:SmoothVal", "Anchor/Gacha_machine/Gauge:DiceDustGachaGaugeControl", "Anchor:DiceDustGachaAnimationControl" });
				var root = BuildPrefab("DiceGacha_UI_Root", objects.ToArray());
				foreach (var path in new[] { "Anchor", "Anchor/text_eff", "Anchor/Gacha_machine/Count/num_01_ani", "Anchor/Gacha_machine/Count/num_02_ani" })
					root.transform.Find(path).gameObject.AddComponent<Animation>();
				// the machine's sequence (AniControlSequence._arrAnimation): its clip sets the counter going at its end (StartFlipNumber); the
				// counter's looping flip turns a number each time round (OnFlipNumber) up to the drawn count, whose end shows the result
				var machine = root.transform.Find("Anchor");
				var start = new AnimationClip { name = "dice_piece_gacha_start", length = 1f };
				start.AddEvent(new AnimationEvent { functionName = "StartFlipNumber", time = 1f });
				machine.GetComponent<Animation>().AddClip(start, start.name);
				machine.GetComponent<DiceDustGachaAnimationControl>()._arrAnimation = new[] { new AniControlInfo { _aniClip = start } };
				foreach (var number in new[] { "num_01_ani", "num_02_ani" })
				{
					var flip = new AnimationClip { name = "dice_piece_gacha_number_change", length = 0.1f };
					flip.AddEvent(new AnimationEvent { functionName = "OnFlipNumber", time = 0.1f });
					var animation = machine.Find("Gacha_machine/Count/" + number).GetComponent<Animation>();
					animation.AddClip(flip, flip.name);
					animation[flip.name].wrapMode = WrapMode.Loop;
				}
				return root;
			});
		}

		static void Popup(string name, params string[] buttons)
		{
			Resources.RegisterPrefab("UI/Prefab/OutGame/" + name, () => BuildPrefab(name, buttons));
		}
	}
}
