using UnityEngine;

/// <summary>The sound a popup's prefab attaches to its object (the VIP info popup looks it up); it holds no state here.</summary>
public class AttachSound : MonoBehaviour
{
}
