using UnityEngine;

/// <summary>An item of a UIGridReuse: the data index it stands for now (-1 while it stands for none).</summary>
public class UIGridReuseItem : MonoBehaviour
{
	public int _Index = -1;
}
