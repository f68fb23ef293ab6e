/*
 * Builds and plays a two-dice 3D roll. Initialize must run first, because it finds the left and
 * right pivot transforms that every later call uses. SetDice3D_Model places one copy of the dice
 * model on each side with its own random rotation. It also adds trail and bounce effect prefabs
 * and stores three sound paths. It runs only once per object. Play then restarts the roll
 * animation, plays the swing sound and starts a coroutine that plays bounce sounds 1.0 and 1.4
 * seconds later, using the paths stored by SetDice3D_Model.
 */
using UnityEngine;
using System.Collections;

public class GUI3DDice : MonoBehaviour
{
	Animation		_aniDice;
	
	Transform		_trnPivotDice3D_Left;
	Transform		_trnPivotEffectTailLeft;
	Transform		_trnPivotEffectLeft1;
	Transform		_trnPivotEffectLeft2;
	
	Transform		_trnPivotDice3D_Right;
	Transform		_trnPivotEffectTailRight;
	Transform		_trnPivotEffectRight1;
	Transform		_trnPivotEffectRight2;
	
	string			_swingSoundName;
	string			_boundSoundName;
	string			_spcialBoundSoundName;
	
	/// <summary>
	/// Set at the end of SetDice3D_Model so later calls leave the spawned models and sound paths
	/// untouched.
	/// </summary>
	bool			_instantiated;

	public GUI3DDice()
	{
	}
	
	void InitComponent()
	{
		_aniDice = util.GetComponent<Animation>(gameObject);
		
		_trnPivotDice3D_Left = util.Find(gameObject, "dice_left/dice_r").transform;
		// The trail pivots sit under each dice pivot, so the trail moves with the rolling die.
		_trnPivotEffectTailLeft = util.Find(gameObject, "dice_left/dice_r/dice_effect_tail_left").transform;
		_trnPivotEffectLeft1 = util.Find(gameObject, "dice_effect_left").transform;
		_trnPivotEffectLeft2 = util.Find(gameObject, "dice_effect_left2").transform;
		
		_trnPivotDice3D_Right = util.Find(gameObject, "dice_right/dice_r").transform;
		_trnPivotEffectTailRight = util.Find(gameObject, "dice_right/dice_r/dice_effect_tail_right").transform;
		_trnPivotEffectRight1 = util.Find(gameObject, "dice_effect_right").transform;
		_trnPivotEffectRight2 = util.Find(gameObject, "dice_effect_right2").transform;
		
		_trnPivotDice3D_Right = util.Find(gameObject, "dice_right/dice_r").transform;
	}
	
	public void Initialize()
	{
		InitComponent();
	}
	
	public void SetDice3D_Model(ITEM_DICE baseItemDice)
	{
		// After the first successful call, the dice shown on this object can't be replaced by
		// calling again.
		if(true == _instantiated)
			return;
		
		GameObject prefab;
		
		// Cleared up front so that, when the effect data has no special bounce, PlayBounceSound_1
		// sees null and uses the normal bounce sound.
		_spcialBoundSoundName = null;
		
		// The prefab name is upper-cased, so "dice_a" loads "Model/Dice/DICE_A".
		prefab = ResourceManager.Load("Model/Dice/" + baseItemDice.prefabName.ToUpper()) as GameObject;
		// The same loaded prefab is instantiated twice, once under each pivot on that pivot's
		// layer. Each copy gets its own random rotation, so the two dice can show different faces.
		GameObject obj =  ResourceManager.Instantiate(prefab, _trnPivotDice3D_Left, _trnPivotDice3D_Left.gameObject.layer);
		obj.transform.localEulerAngles = GetRandomDice3DModelRotation();
		
		obj = ResourceManager.Instantiate(prefab, _trnPivotDice3D_Right, _trnPivotDice3D_Right.gameObject.layer);
		obj.transform.localEulerAngles = GetRandomDice3DModelRotation();
		
		// Every effect and sound array below is read only at the LENGTH_6 index.
		DICE_EFFECT diceEffect = DataManager.instance.GetDiceEffect(baseItemDice.itemInfoID);
		if(false == string.IsNullOrEmpty(diceEffect.tailEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6]))
		{
			// A name containing "/" is used as a full resource path. Otherwise it is looked up
			// under "Effect/Prefab/dice/", so "tail_a" becomes "Effect/Prefab/dice/tail_a".
			if(diceEffect.tailEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6].Contains("/") == true)
				prefab = ResourceManager.Load(diceEffect.tailEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6]) as GameObject;
			else
				prefab = ResourceManager.Load("Effect/Prefab/dice/" + diceEffect.tailEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6]) as GameObject;
			ResourceManager.Instantiate(prefab, _trnPivotEffectTailLeft);
			ResourceManager.Instantiate(prefab, _trnPivotEffectTailRight);
		}
		
		// A special bounce effect takes priority. The normal bounce effect is used only when no
		// special name is set, so at most one set of four bounce effects is spawned.
		if(false == string.IsNullOrEmpty(diceEffect.bounceSpecialEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6]))
		{
			_spcialBoundSoundName = "Sound/" + diceEffect.bounceSpecialSoundName[(int)GameDefine.DICE_LENGTH.LENGTH_6];
			
			if(diceEffect.bounceSpecialEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6].Contains("/") == true)
				prefab = ResourceManager.Load(diceEffect.bounceSpecialEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6]) as GameObject;
			else
				prefab = ResourceManager.Load(string.Format("Effect/Prefab/dice/{0}", diceEffect.bounceSpecialEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6])) as GameObject;
			ResourceManager.Instantiate(prefab, _trnPivotEffectLeft1);
			ResourceManager.Instantiate(prefab, _trnPivotEffectLeft2);
			ResourceManager.Instantiate(prefab, _trnPivotEffectRight1);
			ResourceManager.Instantiate(prefab, _trnPivotEffectRight2);
		}
		else if(false == string.IsNullOrEmpty(diceEffect.bounceEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6]))
		{
			if(diceEffect.bounceEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6].Contains("/") == true)
				prefab = ResourceManager.Load(diceEffect.bounceEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6]) as GameObject;
			else
				prefab = ResourceManager.Load(string.Format("Effect/Prefab/dice/{0}", diceEffect.bounceEffectName[(int)GameDefine.DICE_LENGTH.LENGTH_6])) as GameObject;
			ResourceManager.Instantiate(prefab, _trnPivotEffectLeft1);
			ResourceManager.Instantiate(prefab, _trnPivotEffectLeft2);
			ResourceManager.Instantiate(prefab, _trnPivotEffectRight1);
			ResourceManager.Instantiate(prefab, _trnPivotEffectRight2);
		}
		
		// Both sound names get the "Sound/" prefix expected by SoundManager here.
		_swingSoundName = "Sound/" + baseItemDice.swingSoundName;
		_boundSoundName = "Sound/" + diceEffect.bounceSoundName[(int)GameDefine.DICE_LENGTH.LENGTH_6];
		
		_instantiated = true;
	}
	
	Vector3 GetRandomDice3DModelRotation()
	{
		Vector3 retVal = new Vector3();
		
		// Unity's integer Random.Range excludes the upper bound, so num is 1 to 6. Every value
		// sets a quarter, half or three-quarter turn about x or z, for example 5 gives (0, 0,
		// 180). A zero rotation is never returned.
		int num = UnityEngine.Random.Range(1, 7);
		switch(num)
		{
		case 1: retVal.x = 90f; break;
		case 2: retVal.x = 180f; break;
		case 3: retVal.x = 270f; break;
		case 4: retVal.z = 90f; break;
		case 5: retVal.z = 180f; break;
		case 6: retVal.z = 270f; break;
		}
		
		return retVal;
	}
	
	public void Play()
	{		
		// Stopping before assigning the clip makes repeated Play calls restart the roll from its
		// start.
		_aniDice.Stop();
		_aniDice.clip = _aniDice.GetClip("dice_dust_compose_dice_3d_roll");
		_aniDice.Play();
		
		SoundManager.instance.Play(new SoundInfo{ soundName = _swingSoundName, isBGM = false });
		
		// Stopping by name before starting keeps rapid Play calls from stacking overlapping bounce
		// sounds. Only a coroutine started by string can be stopped this way.
		StopCoroutine("PlayBounceSound_1");
		StartCoroutine("PlayBounceSound_1");
	}
	
	IEnumerator PlayBounceSound_1()
	{
		// The first bounce lands 1.0 seconds after the swing sound.
		yield return new WaitForSeconds(1.0f);

		if(null != _spcialBoundSoundName)
		{
			SoundManager.instance.Play(new SoundInfo{ soundName = _spcialBoundSoundName, isBGM = false });
		}
		else
		{
			SoundManager.instance.Play(new SoundInfo{ soundName = _boundSoundName, isBGM = false });
		}
		
		yield return new WaitForSeconds(0.4f);
		
		// The second bounce, 1.4 seconds after Play, always uses the normal bounce sound, even
		// when a special one played first.
		SoundManager.instance.Play(new SoundInfo{ soundName = _boundSoundName, isBGM = false });
	}
}
