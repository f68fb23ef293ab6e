using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using GodLib;

/// <summary>One end condition of a tutorial phase (PLAYTUTORIAL_END_TRIGGER_TYPE with its arguments).</summary>
public class PlayTutorialEndTrigger
{
	public PLAYTUTORIAL_END_TRIGGER_TYPE type;
	public List<string> _argList = new List<string>();
}

/// <summary>
/// One step of the ingame play tutorial: a phase (what direction_tutorial does next: send a packet, show a tooltip, ...)
/// or a guide (a hint shown while the game runs). _argListEx holds the guide's waiting points ("GC_GET_BLOCK", ...).
/// </summary>
public class PlayTutorialPhase
{
	public int index;
	public PLAYTUTORIAL_PHASE_TYPE type;
	public List<string> _argList = new List<string>();
	public List<string> _argListEx = new List<string>();
	public List<PlayTutorialEndTrigger> _endTriggerList = new List<PlayTutorialEndTrigger>();

	public static PlayTutorialPhase FromJson(JSONNode node, int index)
	{
		PlayTutorialPhase phase = new PlayTutorialPhase();
		phase.index = index;
		Enum.TryParse(node["TYPE"].Value, out phase.type);
		foreach (JSONNode arg in node["ARG"].AsArray)
			phase._argList.Add(arg.Value);
		foreach (JSONNode arg in node["ARG_EX"].AsArray)
			phase._argListEx.Add(arg.Value);
		foreach (JSONNode end in node["END_TRIGGER"].AsArray)
		{
			PlayTutorialEndTrigger trigger = new PlayTutorialEndTrigger();
			Enum.TryParse(end["TYPE"].Value, out trigger.type);
			foreach (JSONNode arg in end["ARG"].AsArray)
				trigger._argList.Add(arg.Value);
			phase._endTriggerList.Add(trigger);
		}
		return phase;
	}
}

/// <summary>
/// Runs the ingame play tutorial (dummy_server._tutorialManager): loads a tutorial's phases and guides from
/// Resources "Data/Tutorial/&lt;name&gt;" ({"PHASE": [...], "GUIDE": [...]}, each entry {"TYPE", "ARG", "ARG_EX",
/// "END_TRIGGER": [{"TYPE", "ARG"}]}), hands the current phase / guide to direction_tutorial
/// (ProcessTutorialPhase / ProcessTutorialGuide), which moves on at their end triggers (MoveNextPhase / MoveNextGuide);
/// after the last phase the tutorial ends (direction_tutorial.ShowTutorialMenu).
/// </summary>
public class PlayTutorialManager : MonoBehaviour
{
	/// <summary>The guides a tutorial starts with (ProcessGuideFunc's index).</summary>
	public static class GuideType
	{
		public const int TUTORIAL_1_1 = 0;		// the first guide of tutorial 1 (Tutorial_Menu)
	}

	direction_tutorial _directionTutorial;
	readonly List<PlayTutorialPhase> _phaseList = new List<PlayTutorialPhase>();
	readonly List<PlayTutorialPhase> _guideList = new List<PlayTutorialPhase>();
	int _curPhaseIdx = -1;
	int _curGuideIdx = -1;
	string _loadedName = string.Empty;

	/// <summary>Where the running guide waits (a packet name, "DICE_NUM_ALERT", "done", ...).</summary>
	public string _curGuidePos = string.Empty;

	public void Init(direction_tutorial directionTutorial)
	{
		_directionTutorial = directionTutorial;
	}

	public string LoadedName { get { return _loadedName; } }
	public List<PlayTutorialPhase> PhaseList { get { return _phaseList; } }
	public List<PlayTutorialPhase> GuideList { get { return _guideList; } }

	public PlayTutorialPhase CurTutorialPhase { get { return At(_phaseList, _curPhaseIdx); } }
	public PlayTutorialPhase CurTutorialGuide { get { return At(_guideList, _curGuideIdx); } }
	public PlayTutorialPhase NextTutorialGuide { get { return At(_guideList, _curGuideIdx + 1); } }

	static PlayTutorialPhase At(List<PlayTutorialPhase> list, int idx)
	{
		return idx >= 0 && idx < list.Count ? list[idx] : null;
	}

	public bool LoadPhaseList(string name)
	{
		_phaseList.Clear();
		_guideList.Clear();
		_curPhaseIdx = -1;
		_curGuideIdx = -1;
		_curGuidePos = string.Empty;
		_loadedName = name;

		TextAsset asset = Resources.Load<TextAsset>("Data/Tutorial/" + name);
		if (asset == null)
		{
			MLog.LogError("PlayTutorialManager: no tutorial data " + name);
			return false;
		}

		JSONNode root = JSON.Parse(asset.text);
		if (root == null)
		{
			MLog.LogError("PlayTutorialManager: tutorial data " + name + " is no JSON");
			return false;
		}

		JSONArray phases = root["PHASE"].AsArray;
		for (int i = 0; i < phases.Count; ++i)
			_phaseList.Add(PlayTutorialPhase.FromJson(phases[i], i));
		JSONArray guides = root["GUIDE"].AsArray;
		for (int i = 0; i < guides.Count; ++i)
			_guideList.Add(PlayTutorialPhase.FromJson(guides[i], i));
		return true;
	}

	/// <summary>Continues a tutorial at a saved phase and guide (a retry): the guide before phaseIdx's is current.</summary>
	public void LoadToIndex(int phaseIdx, int guideIdx)
	{
		_curPhaseIdx = Mathf.Clamp(phaseIdx, -1, _phaseList.Count - 1);
		_curGuideIdx = Mathf.Clamp(guideIdx, -1, _guideList.Count - 1);
	}

	public void MoveNextPhase()
	{
		ProcessPhaseFunc(_curPhaseIdx + 1);
	}

	public void MoveNextGuide()
	{
		ProcessGuideFunc(_curGuideIdx + 1);
	}

	/// <summary>Makes the phase at idx the current one and hands it to direction_tutorial.</summary>
	public void ProcessPhaseFunc(int idx)
	{
		if (idx < 0 || idx >= _phaseList.Count)
		{
			// the last phase is done: the tutorial's end (its result and the tutorial menu)
			MLog.Log("PlayTutorialManager: " + _loadedName + " done");
			if (_directionTutorial != null && idx == _phaseList.Count)
				_directionTutorial.ShowTutorialMenu();
			return;
		}

		_curPhaseIdx = idx;
		PlayTutorialPhase phase = _phaseList[idx];
		if (_directionTutorial != null)
			_directionTutorial.SendMessage("ProcessTutorialPhase", phase, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Makes the guide at idx the current one and hands it to direction_tutorial.</summary>
	public void ProcessGuideFunc(int idx)
	{
		if (idx < 0 || idx >= _guideList.Count)
		{
			MLog.Log("PlayTutorialManager: no guide " + idx + " in " + _loadedName);
			return;
		}

		_curGuideIdx = idx;
		PlayTutorialPhase guide = _guideList[idx];
		if (_directionTutorial != null)
			_directionTutorial.SendMessage("ProcessTutorialGuide", guide, SendMessageOptions.DontRequireReceiver);
	}
}
