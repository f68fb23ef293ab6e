/*
 * Scales the object three levels up the transform hierarchy by a factor, then divides that same
 * factor back out, so CharacterScaleRestore must follow a CharacterScaleChange with a nonzero
 * scale.
 */
using UnityEngine;
using GodLib;

public class character_event : MonoBehaviour
{
    float _character_Scale;

    void CharacterScaleChange(float scale)
    {
        // _character_Scale_Animation 사용
        _character_Scale = scale;
        transform.parent.parent.parent.localScale = transform.parent.parent.parent.localScale * scale;
    }

    void CharacterScaleRestore()
    {
        // _character_Scale_Animation 사용
        transform.parent.parent.parent.localScale = transform.parent.parent.parent.localScale / _character_Scale;
    }
}
