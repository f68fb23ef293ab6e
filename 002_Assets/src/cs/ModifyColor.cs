using UnityEngine;

/// <summary>The colours a part of an SD character takes, by colour index (team or player colour).</summary>
public class ModifyColor : MonoBehaviour
{
	public Color32[] _colors;
}
