/*
 * Loads a character's large portrait prefab under a parent and drives its look. Create first
 * empties the parent, then instantiates the portrait, attaches this component, initializes it and
 * stops its animation. SetDepth and SetAlpha apply to the main texture and every child sprite.
 * SetFace switches emotion overlays. NORMAL hides every overlay and starts endless blink
 * coroutines on the eye "close" objects. Other faces can schedule a return to NORMAL. Because
 * SetFace calls StopAllCoroutines, any face change cancels both pending reverts and running blink
 * loops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GodLib;

public class GUICharacterLargePrefab : MonoBehaviour
{
	/// <summary>
	/// NORMAL has no overlay entry in _dicFace. It means every emotion overlay is hidden and
	/// blinking runs.
	/// </summary>
	public enum FACE_TYPE
	{
		HELLO=0,
		TAUNT,
		HAPPY,
		SAD,
		RAGE,
		NORMAL,
	}

	UITexture _texCharacter;
	UISprite[] _sprites;
	/// <summary>
	/// Filled by Initialize with Dictionary.Add, so calling Initialize twice on one instance throws
	/// on the duplicate keys. Values may be null when a child path is missing.
	/// </summary>
	Dictionary<FACE_TYPE, Transform> _dicFace = new Dictionary<FACE_TYPE, Transform>();
	
	public static GUICharacterLargePrefab Create(int charID, Transform parent, int depth = -1)
	{
		string name = DataManager.instance._itemCharacterMap[charID].largeportraitName;
		string path = string.Format("UI/Prefab/OutGame/CharacterLarge/{0}", name);
		GameObject prefab = ResourceManager.Load(path) as GameObject;
		
		// Destroys any existing children first, so the parent holds only this portrait.
		parent.DestroyChildrenEX();
		GameObject character = ResourceManager.Instantiate(prefab, parent, parent.gameObject.layer);
		
		GUICharacterLargePrefab cmp = character.AddComponent<GUICharacterLargePrefab>();
		// The default depth of -1 skips SetDepth and keeps the prefab's own depths.
		cmp.Initialize(depth);
		cmp.StopAnimation();
		
		return cmp;
	}
	
	public void Initialize(int depth = -1)
	{
		_texCharacter = gameObject.GetComponent<UITexture>();
		// Passing true includes inactive children, so hidden emotion sprites also follow later
		// alpha and depth changes.
		_sprites = transform.GetComponentsInChildren<UISprite>(true);
		_dicFace.Add(FACE_TYPE.HELLO, transform.Find("emotion/hello"));
		_dicFace.Add(FACE_TYPE.TAUNT, transform.Find("emotion/taunt"));
		_dicFace.Add(FACE_TYPE.HAPPY, transform.Find("emotion/happy"));
		_dicFace.Add(FACE_TYPE.SAD, transform.Find("emotion/sad"));
		_dicFace.Add(FACE_TYPE.RAGE, transform.Find("emotion/rage"));
		
		if(depth >= 0) 
		{
			SetDepth(depth);
		}
	}
	
	public void StopAnimation()
	{
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().enabled = false;
	}
	
	public void PlayAnimation()
	{
		GetComponent<Animation>().enabled = true;
		GetComponent<Animation>().Play();
	}
	
	public void SetAlpha(float val)
	{
		if(null == _texCharacter) 
		{
			return;
		}
		
		if(null == _sprites)
		{
			return;
		}
		
		_texCharacter.alpha = val;
		
		for(int i = 0; i < _sprites.Length; i++)
		{
			_sprites[i].alpha = val;
		}
	}
	
	public void SetDepth(int depth)
	{
		if(null == _texCharacter) 
		{
			return;
		}
		
		if(null == _sprites)
		{
			return;
		}
		
		// Sprites sit one above the texture. For example, depth 10 puts the texture at 10 and
		// every sprite at 11, so face parts draw over the body.
		_texCharacter.depth = depth;
		
		for(int i = 0; i < _sprites.Length; i++)
		{
			_sprites[i].depth = depth + 1;
		}
	}
    
    public int GetCharacterTextureDepth()
    {
        // Returns -1 before Initialize has found a texture.
        if(null == _texCharacter) 
		{
			return -1;
		}
        
        return _texCharacter.depth;
    }
	
	public void SetFace(FACE_TYPE faceType, float duration = 0f)
	{
		MLog.Log("SetFace: " + faceType);
		
		StopAllCoroutines();
		// Leaves the eyes base active with both closed-eye objects hidden, so the eyes start open.
		StopEyeAnimation();
		if(faceType == FACE_TYPE.NORMAL)
		{
			Dictionary<FACE_TYPE, Transform>.Enumerator iter = _dicFace.GetEnumerator();
			while(true == iter.MoveNext())
			{
				if(null == iter.Current.Value)
				{
					continue;
				}
				
				iter.Current.Value.gameObject.SetActive(false);
			}
			
			PlayEyeAnimation();
		}
		else
		{
			// Only the requested overlay is turned on. Overlays from earlier faces stay active
			// until a NORMAL call hides them.
			if(null != _dicFace[faceType])
			{
				_dicFace[faceType].gameObject.SetActive(true);
			}
			
			if(duration > 0f)
			{
				// Started by string with a single argument, so StopAllCoroutines in the next
				// SetFace cancels a pending revert.
				StartCoroutine("CoWaitAndSetFaceNormal", duration);
			}
		}
	}
	
	IEnumerator CoWaitAndSetFaceNormal(float duration)
	{
		yield return new WaitForSeconds(duration);
		
		SetFace(FACE_TYPE.NORMAL);
	}
	
	void StopEyeAnimation()
	{
		GameObject goEyesBase = util.Find(gameObject, "char_eyes");
		goEyesBase.SetActive(true);
		
		Transform eyes_close = goEyesBase.transform.Find("close");
		if(null != eyes_close)
		{
			eyes_close.gameObject.SetActive(false);
		}
		
		Transform eyes_close2 = goEyesBase.transform.Find("close2");
		if(null != eyes_close2)
		{
			eyes_close2.gameObject.SetActive(false);
		}
	}
	
	void PlayEyeAnimation()
	{
		GameObject goEyesBase = util.Find(gameObject, "char_eyes");
		goEyesBase.SetActive(true);
		
		Transform eyes_close = goEyesBase.transform.Find("close");
		if(null != eyes_close)
		{
			StartCoroutine("CoPlayEyesAnim", eyes_close.gameObject);
		}
		
		Transform eyes_close2 = goEyesBase.transform.Find("close2");
		if(null != eyes_close2)
		{
			StartCoroutine("CoPlayEyesAnim", eyes_close2.gameObject);
		}
	}
	
	IEnumerator CoPlayEyesAnim(GameObject goEye)
	{
		CharacterEyesInfo eyeInfo = null;
		// Loops until SetFace stops all coroutines. Each cycle picks a random timing entry, keeps
		// the closed-eye object hidden for openTime, then shows it for closeTime. The "close" and
		// "close2" objects run as separate coroutines with independent timings.
		while(true)
		{
			int winkType = util.GetRandomNum(0, DataManager.instance._charEyesList.Count - 1);
			eyeInfo = DataManager.instance._charEyesList[winkType];

			// A null timing entry logs and ends only this eye's loop.
			if(eyeInfo == null)
			{	
				MLog.LogError("eyeInfo == null // winkType : " + winkType);
				yield break;
			}
			
			yield return new WaitForSeconds(eyeInfo.openTime);
			goEye.SetActive(true);
			yield return new WaitForSeconds(eyeInfo.closeTime);
			goEye.SetActive(false);
		}
	}
}
