/*
 * Shows named particle effects on this object in two slots and caches each created instance by
 * name, so a later request reactivates it instead of loading it again. StartBuffEffect clears the
 * slot, then reuses or loads a prefab, and can wait for the particles to finish before hiding the
 * effect and optionally destroying it. Clearing hides an effect and frees its slot but keeps the
 * cached copy; a full clear destroys the copy and drops its cache entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GodLib;

public class buffEffect_control : MonoBehaviour
{
    public enum TYPE { NONE = 0, MULTIPLE_TOLLS = 1 }	// the two effect slots (CurBuffEffect): 0 the buff, 1 the toll multiplier
    Dictionary<string, GameObject> _buffEffectMap = new Dictionary<string, GameObject>();

    /// <summary>
    /// Indexed by TYPE values; an index other than 0 or 1 throws.
    /// </summary>
    GameObject[] _curBuffEffect = new GameObject[2];
    public GameObject[] CurBuffEffect
    {
        get { return _curBuffEffect; }
    }

    public IEnumerator StartBuffEffect(string buffName, int index = 0, bool bAutoClear = true, bool bAttachParent = false, float delayTime = 0, bool bFullClear = false)
    {
        if(delayTime != 0)
        {
            yield return new WaitForSeconds(delayTime);
        }

        // Frees the slot first, so the old effect is hidden even when the same cached object is
        // shown again.
        ClearBuffEffect(index);

        if (_buffEffectMap.ContainsKey(buffName))
        {
            _curBuffEffect[index] = _buffEffectMap[buffName];
            _curBuffEffect[index].SetActive(true);
        }
        else
        {
            string path = "Effect/Prefab/skill/" + buffName;
            if (ResourceManager.Has(path))
            {
                GameObject obj = ResourceManager.Load<GameObject>(path);
                // bAttachParent places the instance under this object's parent rather than under
                // this object.
                if (bAttachParent)
                    _curBuffEffect[index] = NGUITools.AddChild(gameObject.transform.parent.gameObject, obj);
                else
                    _curBuffEffect[index] = NGUITools.AddChild(gameObject, obj);
            }
            else
            {
                // Falls back to the skill_ab folder when the skill folder has no prefab by that
                // name.
                string path_ab = "Effect/Prefab/skill_ab/" + buffName;
                GameObject obj_ab = ResourceManager.Load<GameObject>(path_ab);
                if (obj_ab)
                {
                    if (bAttachParent)
                        _curBuffEffect[index] = NGUITools.AddChild(gameObject.transform.parent.gameObject, obj_ab);
                    else
                        _curBuffEffect[index] = NGUITools.AddChild(gameObject, obj_ab);
                }
            }
            _curBuffEffect[index].name = buffName;
            // The ContainsKey check above means Add never meets a duplicate name here.
            _buffEffectMap.Add(buffName, _curBuffEffect[index]);
        }

        if (_curBuffEffect[index] && bAutoClear)
        {
            // Hides the effect only after util.WaitParticleEffectAlive completes and one more
            // frame has ended.
            yield return StartCoroutine(util.WaitParticleEffectAlive(_curBuffEffect[index]));

            yield return new WaitForEndOfFrame();

            ClearBuffEffect(index);

            if (bFullClear)
            {
                FullClearBuffEffect(buffName);
            }
        }
    }

    // 캐릭터가 지나간 블럭의 이펙트가 지우는 시기가 달라 생기는 문제 해결을 위해 만듬.
    public IEnumerator DelayCharStartBuffEffect(float delayTime, long playerID, string buffName, int index = 0, bool bAutoClear = true, bool bAttachParent = false)
    {
        yield return new WaitForSeconds(delayTime);

        ingame_main inGame = GameObject.Find("MainMessage").GetComponent<ingame_main>();
        ingame_main.Player pl = inGame.GetPlayers()[playerID];
        BUFF_INFO plBuffInfo = pl.GetBuffInfo();

        // 캐릭터의 buff 상태를 다시 체크해 유효한지 체크하는 부분
        if (((plBuffInfo.buffType == BUFF_TYPE.BFT_FUNDAGE_COLLECTION) && (buffName == "eff_skill_XmarsMoney_1")) ||
            ((plBuffInfo.buffType == BUFF_TYPE.BFT_BAN_PASS_BY) && (buffName == "eff_skill_YourStop_1")))
        {
            // Shows the effect only if the player still holds the matching buff after the delay.
            // The delay is already spent, so 0 is passed, and no full clear is requested.
            StartCoroutine(StartBuffEffect(buffName, index, bAutoClear, bAttachParent, 0f, false));
        }

    }

    public void ClearBuffEffect(int index = 0)
    {
        if (_curBuffEffect[index] != null)
        {
            // Includes inactive children, so a cached effect that is reactivated later starts with
            // no leftover particles.
            ParticleSystem[] particles = _curBuffEffect[index].GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem temp_p in particles)
            {
                temp_p.Clear();
            }
            _curBuffEffect[index].SetActive(false);
            _curBuffEffect[index] = null;
        }
    }

    /// <summary>
    /// Does the same as ClearBuffEffect after a wait, and checks the slot again because it may have
    /// been cleared during the delay.
    /// </summary>
    public IEnumerator DelayClearBuffEffect(int index, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (_curBuffEffect[index] != null)
        {
            ParticleSystem[] particles = _curBuffEffect[index].GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem temp_p in particles)
            {
                temp_p.Clear();
            }
            _curBuffEffect[index].SetActive(false);
            _curBuffEffect[index] = null;
        }
    }

    public void FullClearBuffEffect(string buffName)
    {
        // buffName must be cached, since the dictionary indexer throws otherwise.
        Destroy(_buffEffectMap[buffName]);
        _buffEffectMap.Remove(buffName);
    }

    public void DelayFullClearBuffEffect(string buffName, float delay)
    {
        // The entry is removed now but the object is destroyed only after the delay, so a request
        // made within that delay loads a fresh copy.
        Destroy(_buffEffectMap[buffName], delay);
        _buffEffectMap.Remove(buffName);
    }
}
