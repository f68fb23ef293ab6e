/*
 * Scene message for the inventory screen that only supplies its scene type, component name and
 * prefab path, with no network handling.
 */
using UnityEngine;

public class InventorySceneMessage : SceneMessageEx {

	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_INVENTORY; }
	}
	
	public override string _ComponentName
	{
		get { return "GUIinventory"; }
	}
	
	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/Inventory_UI_Root"; }
	}
}
