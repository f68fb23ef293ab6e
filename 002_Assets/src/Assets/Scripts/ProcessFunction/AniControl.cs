/*
 * Declares an abstract clip-list player on an object that requires an Animation component, plus a
 * serializable entry that wraps one AnimationClip.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]

public abstract class AniControlBase : MonoBehaviour
{
    public AniControlInfo[] _arrAnimation;
    public abstract void Initialize();
    public abstract void Play();
    public abstract void Stop();
}

[System.Serializable]
public class AniControlInfo
{
    public AnimationClip _aniClip;      // 애니메이션 클립
}
