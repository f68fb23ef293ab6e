/*
 * Debug behaviour that drives a GUISpotLight from the keyboard and does nothing unless both
 * _target and _guiSpotLight are set. F9 hides the light. F10 shows a circle at the inspector x, y,
 * w and h, F11 shows one at the target using NGUI positioning with -1 sizes, and F12 shows one at
 * the target using in-game positioning with w and h.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

using GodLib;
// using GodLib.Debug;  (GodLib has no Debug namespace; one would hide Debug inside GodLib)
using GodLib.Scene;

using GameMessage.Private;



public class TestF12 : MonoBehaviour
{
	public Transform		_target		= null;
	
	public float			x			= 0.0f;
	public float			y			= 0.0f;
	public float			w			= 0.0f;
	public float			h			= 0.0f;
	
	public GUISpotLight		_guiSpotLight;
	
	
	void Update()
	{
		if (_target == null)
			return;
		
		if (_guiSpotLight == null)
			return;
		
		// The F9 check is separate from the F10 to F12 chain, so if F9 and another key go down in
		// the same frame, the light is hidden and then shown.
		if (Input.GetKeyDown(KeyCode.F9))
		{
			_guiSpotLight.Hide();
		}
		
		if (Input.GetKeyDown(KeyCode.F10))
		{
			_guiSpotLight.Show(x, y, w, h, GUISpotLight.LIGHT_TYPE.CIRCLE, null);
		}
		else if (Input.GetKeyDown(KeyCode.F11))
		{
			_guiSpotLight.Show(_target, GetPositionMono.Type.NGUI, GUISpotLight.LIGHT_TYPE.CIRCLE, -1.0f, -1.0f);
		}
		else if (Input.GetKeyDown(KeyCode.F12))
		{
			_guiSpotLight.Show(_target, GetPositionMono.Type.INGAME, GUISpotLight.LIGHT_TYPE.CIRCLE, w, h);
		}
	}
}
