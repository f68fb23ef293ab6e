/*
 * Static helpers for a Unity client that uses NGUI. They cover timing and wait primitives,
 * transform searches, coroutines that move objects, count labels or wait on animations and
 * particles, component lookups that log on failure, and game-rule checks against the wallet,
 * inventory, friend and data tables. The game-logic helpers read singletons such as GameGlobal,
 * DataManager and FriendManager directly, so their answers depend on those being loaded first. The
 * coroutine helpers only advance when a MonoBehaviour runs them, and several poll once per frame
 * until a time, distance or animation condition ends them. The profile-picture helpers share one
 * rule: use a Facebook picture URL when allowed, otherwise a character portrait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GodLib;

/// <summary>
/// A container of static members; the nested Timer and Synchronizer are the only types here meant
/// to be instantiated.
/// </summary>
public class util
{
    /// <summary>
    /// Measures elapsed wall-clock seconds with Time.realtimeSinceStartup, which is not scaled by
    /// Time.timeScale, so readings stay real even when game time is slowed or stopped.
    /// </summary>
    public class Timer
    {
        /// <summary>
        /// Set once in the constructor and never reset, so each separate measurement needs a new
        /// Timer.
        /// </summary>
        private float _startTime;

        public Timer()
        {
            _startTime = Time.realtimeSinceStartup;
        }

        public float GetElapsedTime()
        {
            return Time.realtimeSinceStartup - _startTime;
        }

        /// <summary>
        /// Only an exactly empty msg gives the short log line. A null msg is not equal to
        /// string.Empty, so it takes the bracketed branch, and string.Format renders the null as
        /// empty brackets.
        /// </summary>
        public void PrintElapsedTime(string msg = "")
        {
            float elapsedTime = Time.realtimeSinceStartup - _startTime;

            if (msg == string.Empty)
            {
                MLog.Log(string.Format("PrintElapsedTime, time : {0}", elapsedTime));
            }
            else
            {
                MLog.Log(string.Format("PrintElapsedTime[{0}], time : {1}", msg, elapsedTime));
            }
        }
    }

    /// <summary>
    /// A one-shot flag for coordinating coroutines: one side yields on Wait() while the other calls
    /// SetFinish(). The flag is never cleared, so once set, every Wait, including later ones, ends
    /// without waiting a frame.
    /// </summary>
    public class Synchronizer
    {
        private bool _finished;

        public Synchronizer()
        {
        }

        public void SetFinish()
        {
            _finished = true;
        }

        /// <summary>
        /// Polls the flag once per end of frame, so the waiter resumes at the earliest at the end
        /// of the frame in which SetFinish was called.
        /// </summary>
        public IEnumerator Wait()
        {
            while (!_finished)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// 클라이언트 개발 중에 임시로 사용
    /// </summary>
    public static string[] NormalColorName = new string[]
    {
        "red",
        "blue",
        "green",
        "pink",
        "darkgreen",
        "yellow",
        "black",
        "white",
        "red",
        "green",
    };
    /// <summary>
    /// Holds the same ten names, in the same order, as NormalColorName.
    /// </summary>
    public static string[] TeamColorName = new string[]
    {
        "red",
        "blue",
        "green",
        "pink",
        "darkgreen",
        "yellow",
        "black",
        "white",
        "red",
        "green",
    };

    public static bool IsValidEmail(string input)
    {
        System.Text.RegularExpressions.Regex regex =
        new System.Text.RegularExpressions.Regex("^[A-Za-z0-9](([_\\.\\-]?[a-zA-Z0-9]+)*)@([A-Za-z0-9]+)(([\\.\\-]?[a-zA-Z0-9]+)*)\\.([A-Za-z]{2,})$");
        return regex.IsMatch(input);
    }

    /// <summary>
    /// The two lookaheads require at least one letter, and either one listed symbol or one digit,
    /// anywhere in the input; the body then accepts 8 to 20 characters of any kind. "abcdefg1"
    /// passes, "abcdefgh" fails for lacking a digit or symbol, and "a1" fails on length.
    /// </summary>
    public static bool IsValidPassward(string input)
    {
        System.Text.RegularExpressions.Regex regex =
        new System.Text.RegularExpressions.Regex("^(?=.*[a-zA-Z]+)(?=.*[~!#$%^&*?<>\\-_=+//(//)///]|.*[0-9]+).{8,20}$");
        return regex.IsMatch(input);
    }

    /// <summary>
    /// Clones prefab and, when both objects exist, reparents the clone and resets its local
    /// position, rotation and scale, so it sits at the parent's origin at unit scale. With a null
    /// parent the clone stays at the scene root with the prefab's own transform values.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)GameObject.Instantiate(prefab);

        if (null != go && null != parent)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }

        return go;
    }

    /// <summary>
    /// Checks This before its children, so This itself can be the result. With exactly false the
    /// test is a substring match, so searching "Btn" also finds "Btn_Close".
    /// </summary>
    public static Transform FindChildRecursive(Transform This, string name, bool exactly = false)
    {
        if (exactly)
        {
            if (This.name.Equals(name))
            {
                return This;
            }
        }
        else
        {
            if (This.name.Contains(name))
            {
                return This;
            }
        }
        // Depth first: the whole subtree of child i is searched before child i+1, so a deep match
        // under an earlier child wins over a shallow match under a later one.
        for (int i = 0; i < This.childCount; i++)
        {
            Transform ret = FindChildRecursive(This.GetChild(i), name, exactly);
            // Uses UnityEngine.Object's implicit bool conversion, which is false for null and for
            // destroyed objects.
            if (ret)
            {
                return ret;
            }
        }

        return null;
    }

    /// <summary>
    /// Same matching rules as FindChildRecursive, but collects every match in pre-order (This
    /// first, then each child's subtree in turn). No match gives an empty list, not null.
    /// </summary>
    public static List<Transform> FindChildRecursives(Transform This, string name, bool exactly = false)
    {
        List<Transform> trans_result_list = new List<Transform>();

        if (exactly)
        {
            if (This.name.Equals(name))
            {
                trans_result_list.Add(This);
            }
        }
        else
        {
            if (This.name.Contains(name))
            {
                trans_result_list.Add(This);
            }
        }

        for (int i = 0; i < This.childCount; i++)
        {
            List<Transform> child_result_list = FindChildRecursives(This.GetChild(i), name, exactly);
            if (child_result_list != null)
            {
                foreach (Transform child_finded_trans in child_result_list)
                {
                    trans_result_list.Add(child_finded_trans);
                }   
            }
        }

        return trans_result_list;
    }

    /// <summary>
    /// Walks upward from This, This included, through each parent to the scene root, returning the
    /// nearest match or null once parent runs out.
    /// </summary>
    public static Transform FindParentRecursive(Transform This, string name, bool exactly = false)
    {
        if (This == null) return null;

        if (exactly)
        {
            if (This.name.Equals(name))
            {
                return This;
            }
        }
        else
        {
            if (This.name.Contains(name))
            {
                return This;
            }
        }
        Transform retParent = FindParentRecursive(This.parent, name, exactly);
        if (retParent != null)
        {
            return retParent;
        }

        return null;
    }

    /// <summary>
    /// Toggles Renderer.enabled rather than the GameObject's active state, so scripts keep running.
    /// GetComponentsInChildren without includeInactive skips renderers on inactive children, and
    /// renderers on go itself are included.
    /// </summary>
    public static void SetObjectVisible(GameObject go, bool visible)
    {
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();

        foreach (var iter in renderers)
        {
            iter.enabled = visible;
        }
    }

    /// <summary>
    /// Speed is fixed at the start as distance divided by time. For example a distance of 10 with
    /// time 2 gives 5 units per second, so at 0.02 s per frame each step moves 0.1. A time of 0
    /// makes the step infinite, so the first MoveTowards lands on dst.
    /// </summary>
    public static IEnumerator MovePosition(GameObject go, Vector3 dst, float time)
    {
        float dis = Vector3.Distance(dst, go.transform.position);
        float step = dis / time;

        // Stops by distance, not elapsed time, and the final assignment snaps exactly onto dst
        // after the loop.
        while (dis > float.Epsilon)
        {
            go.transform.position = Vector3.MoveTowards(go.transform.position, dst, step * Time.deltaTime);

            dis = Vector3.Distance(dst, go.transform.position);

            yield return new WaitForEndOfFrame();
        }

        go.transform.position = dst;
    }

    /// <summary>
    /// Moves position and scale toward dst at constant speeds derived from their starting
    /// distances, and blends rotation meanwhile. The loop runs on accumulated deltaTime; when it
    /// ends, or at once when time is 0, all three values are snapped to dst.
    /// </summary>
    public static IEnumerator UIMoveTo(GameObject go, Transform dst, float time)
    {
        if (time != 0)
        {
            float dis = Vector3.Distance(dst.position, go.transform.position);
            float disStep = dis / time;

            float scaleDis = Vector3.Distance(dst.localScale, go.transform.localScale);
            float scaleStep = scaleDis / time;

            float rotateStep = 1 / time;

            float electedTime = 0;

            while (electedTime < time)
            {
                // Ends the coroutine if go was destroyed mid-move; Unity's overloaded == treats a
                // destroyed object as null.
                if (null == go)
                    yield break;

                // Lerps from the current rotation, not the start rotation, with t = elapsed/time,
                // so each frame covers a growing fraction of what remains. The motion eases in
                // rather than turning at a constant rate.
                go.transform.rotation = Quaternion.Lerp(go.transform.rotation, dst.rotation, rotateStep * electedTime);
                go.transform.localScale = Vector3.MoveTowards(go.transform.localScale, dst.localScale, scaleStep * Time.deltaTime);
                go.transform.position = Vector3.MoveTowards(go.transform.position, dst.position, disStep * Time.deltaTime);
                electedTime += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }

        go.transform.localScale = dst.localScale;
        go.transform.rotation = dst.rotation;
        go.transform.position = dst.position;
    }

    /// <summary>
    /// Position-only variant: moves at a constant speed of starting distance over time and snaps to
    /// dst at the end. A time of 0 snaps at once.
    /// </summary>
    public static IEnumerator UIMoveTo(GameObject go, Vector3 dst, float time)
    {
        if (time != 0)
        {
            float dis = Vector3.Distance(dst, go.transform.position);
            float disStep = dis / time;

            float electedTime = 0;

            while (electedTime < time)
            {
                go.transform.position = Vector3.MoveTowards(go.transform.position, dst, disStep * Time.deltaTime);
                electedTime += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }

        go.transform.position = dst;
    }

    /// <summary>
    /// Counts a label from before to after over roughly time seconds, formatting through
    /// StringManager's money formatter when forMoney is set, or through plain ToString otherwise.
    /// </summary>
    public static IEnumerator ChangeNumberLabel(UILabel uiLabel, long before, long after, double time, bool forMoney = true, bool forBMFont = true)
    {
        if (forMoney)
        {
            uiLabel.text = StringManager.Instance().GetStringFromMoney(before, forBMFont);
        }
        else
        {
            uiLabel.text = before.ToString();
        }

        double fBefore = before;
        double fAfter = after;
        // For example before 100, after 200 and time 2 give a speed of 50 per second, so at 0.02 s
        // per frame the value rises by 1 each frame. When before equals after the speed is 0, the
        // else branch breaks on the first pass, and only the final text is written.
        double speed = (fAfter - fBefore) / time;

        while (true)
        {
            double dValue = Time.deltaTime * speed;
            fBefore += dValue;
            // The sign of speed decides which comparison ends the count, so counting down works
            // the same way as counting up.
            if (speed < 0)
            {
                if (fBefore <= fAfter)
                    break;
            }
            else
            {
                if (fBefore >= fAfter)
                    break;
            }

            if (forMoney)
            {
                uiLabel.text = StringManager.Instance().GetStringFromMoney((long)fBefore, forBMFont);
            }
            else
            {
                uiLabel.text = ((long)fBefore).ToString();
            }

            // Yields null, so the next update resumes the loop, whereas the wait helpers in this
            // class yield WaitForEndOfFrame.
            yield return null;
        }

        // Writes the exact target after the loop, because the last accumulated step overshoots and
        // the cast to long truncates.
        if (forMoney)
        {
            uiLabel.text = StringManager.Instance().GetStringFromMoney(after, forBMFont);
        }
        else
        {
            uiLabel.text = after.ToString();
        }
    }

    /// <summary>
    /// Activates go first, so calling this on an inactive object shows it, then hides it after
    /// delayTime seconds. WaitForSeconds runs on scaled game time.
    /// </summary>
    public static IEnumerator DelayDeactive(GameObject go, float delayTime)
    {
        go.SetActive(true);
        yield return new WaitForSeconds(delayTime);
        go.SetActive(false);
    }

    public static IEnumerator DelayDeactiveByAnimation(GameObject go, string name)
    {
        go.SetActive(true);

        // Without an Animation component or that clip, the coroutine ends here and leaves go
        // active.
        if (null == go.GetComponent<Animation>() || null == go.GetComponent<Animation>().GetClip(name))
        {
            yield break;
        }

        go.GetComponent<Animation>().Play(name);

        AnimationState state = null;
        // Checks only after yielding, so at least one frame passes. The loop ends when the clip's
        // normalizedTime reaches 1 or its state is disabled, which is when go is deactivated.
        do
        {
            yield return new WaitForEndOfFrame();
            state = go.GetComponent<Animation>()[name];
        } while (state.normalizedTime < 1f && state.enabled);

        go.SetActive(false);
    }

    // 한번만 호출 (애니메이션 길이가 아닌 normalized Time으로 판단하기 때문)
    public static IEnumerator WaitAnimation(Animation ani, string name)
    {
        // Ends at once, without playing anything, when ani is null or lacks the clip.
        if (null == ani || null == ani.GetClip(name))
        {
            yield break;
        }

        ani.Play(name);

        // Time is not added on the first polled frame, so elapsedTime trails real time by one
        // frame; the loop also ends once that elapsed time reaches the clip length, even if
        // normalizedTime is still below 1.
        bool isFirst = true;
        float elapsedTime = 0f;

        AnimationState state = null;
        do
        {
            yield return new WaitForEndOfFrame();

            // Ends the wait if the Animation was destroyed while waiting; Unity's overloaded ==
            // treats it as null.
            if (ani == null)
                break;

            state = ani[name];

            if (isFirst)
            {
                isFirst = false;
            }
            else
            {
                elapsedTime += Time.deltaTime;
            }
        }
        while (state.normalizedTime < 1f && state.enabled && elapsedTime < state.length);
    }

    /// <summary>
    /// Both clips must exist or the coroutine ends before playing either one. Because the exit
    /// condition joins both clips' running tests with AND, the wait ends when the first of the two
    /// finishes, not when both do.
    /// </summary>
    public static IEnumerator WaitTwoAnimation(Animation ani, string name, Animation ani2, string name2)
    {
        if (null == ani || null == ani.GetClip(name))
        {
            yield break;
        }

        if (null == ani2 || null == ani2.GetClip(name2))
        {
            yield break;
        }

        ani.Play(name);
        ani2.Play(name2);

        bool isFirst = true;
        float elapsedTime = 0f;
        float elapsedTime2 = 0f;

        AnimationState state = null;
        AnimationState state2 = null;

        do
        {
            yield return new WaitForEndOfFrame();
            state = ani[name];
            state2 = ani2[name2];

            if (isFirst)
            {
                isFirst = false;
            }
            else
            {
                elapsedTime += Time.deltaTime;
                elapsedTime2 += Time.deltaTime;
            }
        }
        // Both elapsed counters advance together from the same start frame, so they always hold
        // the same value; each is compared with its own clip's length.
        while (state.normalizedTime < 1f && state.enabled && elapsedTime < state.length &&
               state2.normalizedTime < 1f && state2.enabled && elapsedTime2 < state2.length);
    }

    /// <summary>
    /// All three clips must exist before any plays. With waitAll false the wait ends when the first
    /// clip finishes; with waitAll true it ends only when all three have finished.
    /// </summary>
    public static IEnumerator WaitThreeAnimation(Animation ani, string name, Animation ani2, string name2, Animation ani3, string name3, bool waitAll = false)
    {
        if (null == ani || null == ani.GetClip(name))
        {
            yield break;
        }

        if (null == ani2 || null == ani2.GetClip(name2))
        {
            yield break;
        }

        if (null == ani3 || null == ani3.GetClip(name3))
        {
            yield break;
        }

        ani.Play(name);
        ani2.Play(name2);
        ani3.Play(name3);

        bool isFirst = true;
        float elapsedTime = 0f;
        float elapsedTime2 = 0f;
        float elapsedTime3 = 0f;

        AnimationState state = null;
        AnimationState state2 = null;
        AnimationState state3 = null;

        // The nested loops wait for clip one, then clip two, then clip three. Each inner do body
        // runs at least once, so every re-check of an outer condition still yields a frame. Once a
        // clip's elapsed time passes its length it stays finished, so the inner conditions do not
        // reopen.
        if (waitAll)
        {
            do
            {
                do
                {
                    do
                    {
                        yield return new WaitForEndOfFrame();
                        state = ani[name];
                        state2 = ani2[name2];
                        state3 = ani3[name3];

                        if (isFirst)
                        {
                            isFirst = false;
                        }
                        else
                        {
                            elapsedTime += Time.deltaTime;
                            elapsedTime2 += Time.deltaTime;
                            elapsedTime3 += Time.deltaTime;
                        }
                    }
                    while (state.normalizedTime < 1f && state.enabled && elapsedTime < state.length);
                }
                while (state2.normalizedTime < 1f && state2.enabled && elapsedTime2 < state2.length);
            }
            while (state3.normalizedTime < 1f && state3.enabled && elapsedTime3 < state3.length);
        }
        else
        {
            do
            {
                yield return new WaitForEndOfFrame();
                state = ani[name];
                state2 = ani2[name2];
                state3 = ani3[name3];

                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    elapsedTime += Time.deltaTime;
                    elapsedTime2 += Time.deltaTime;
                    elapsedTime3 += Time.deltaTime;
                }
            }
            while (state.normalizedTime < 1f && state.enabled && elapsedTime < state.length &&
            state2.normalizedTime < 1f && state2.enabled && elapsedTime2 < state2.length &&
            state3.normalizedTime < 1f && state3.enabled && elapsedTime3 < state3.length);
        }
    }

    /// <summary>
    /// Estimates how long an effect lives by taking the longest of its particle systems, inactive
    /// children included, and skipping those with emission disabled. For example duration 2,
    /// startDelay 0.5 and startLifetime 1 give 3.5 when emissionRate is nonzero, or 1.5 when it is
    /// 0. No qualifying system gives 0.
    /// </summary>
    public static float GetParticleEffectAliveTime(GameObject effect)
    {
        float value = 0f;

        ParticleSystem[] pss = effect.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < pss.Length; ++i)
        {
            if (!pss[i].emission.enabled)
            {
                continue;
            }

            float aliveTime = 0f;

            // With a nonzero emission rate, particles can still be born until duration ends, so
            // duration is added; otherwise only the delay and one lifetime count.
            if (pss[i].emissionRate != 0)
            {
                aliveTime = pss[i].duration + pss[i].startDelay + pss[i].startLifetime;
            }
            else
            {
                aliveTime = pss[i].startDelay + pss[i].startLifetime;
            }

            if (value < aliveTime)
            {
                value = aliveTime;
            }
        }

        return value;
    }
    /// <summary>
    /// Waits the estimated alive time by summing deltaTime each frame, and stops early if the
    /// effect itself is deactivated. Only activeSelf is checked, so deactivating a parent does not
    /// end the wait.
    /// </summary>
    public static IEnumerator WaitParticleEffectAlive(GameObject effect)
    {
        float aliveTime = GetParticleEffectAliveTime(effect);

        float startTime = 0;
        while (startTime < aliveTime)
        {
            if (false == effect.activeSelf)
            {
                yield break;
            }

            startTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Builds an NGUI EventDelegate parameter that carries a fixed object, with expectedType naming
    /// the type the target method receives.
    /// </summary>
    public static EventDelegate.Parameter MakeParameter(Object _value, System.Type _type)
    {
        return new EventDelegate.Parameter()
        {
            obj = _value,
            expectedType = _type
        };
    }

    /// <summary>
    /// Places a UI object over a world object. The world position goes to viewport coordinates
    /// through the camera that renders the world object's layer, then back to world space through
    /// the UI layer's camera.
    /// </summary>
    public static void TransToUIWorldPoint(GameObject uiObj, GameObject worldObj)
    {
        Camera worldCamera = NGUITools.FindCameraForLayer(worldObj.layer);
        Camera uiCamera = NGUITools.FindCameraForLayer(uiObj.layer);

        Vector3 uiPos = uiCamera.ViewportToWorldPoint(worldCamera.WorldToViewportPoint(worldObj.transform.position));

        // Flattens z so the UI object lies on the UI plane instead of taking the depth produced by
        // the viewport conversion.
        uiPos.z = 0f;

        uiObj.transform.position = uiPos;
    }

    public static void Unused<T>(T t)
    {
    }

    /// <summary>
    /// Returns null in both failure cases, a null GameObject or a missing component, and logs an
    /// error for each unless isIgnoreNullLog is set.
    /// </summary>
    public static T GetComponent<T>(GameObject val, bool isIgnoreNullLog = false) where T : UnityEngine.Component
    {
        if (null == val)
        {
            if (!isIgnoreNullLog)
            {
                MLog.LogError("val is Null");
            }

            return (T)(object)null;
        }

        T component = val.GetComponent(typeof(T)) as T;
        if (component == null)
        {
            if (!isIgnoreNullLog)
            {
                MLog.LogError("GetComponent return null.");
            }

            return (T)(object)null;
        }

        return component;
    }


    /// <summary>
    /// Same as the overload above, with a Transform.Find step between: path is relative to val and
    /// may use '/' to go down several levels. Each of the three failures returns null, with its own
    /// log message.
    /// </summary>
    public static T GetComponent<T>(GameObject val, string path, bool isIgnoreNullLog = false) where T : UnityEngine.Component
    {
        if (null == val)
        {
            if (!isIgnoreNullLog)
            {
                MLog.LogError("val is Null");
            }

            return (T)(object)null;
        }

        Transform trTarget = val.transform.Find(path);
        if (null == trTarget)
        {
            if (!isIgnoreNullLog)
            {
                MLog.LogError("trTarget is Null");
            }
            return (T)(object)null;
        }

        var component = trTarget.GetComponent(typeof(T)) as T;
        if (component == null)
        {
            if (!isIgnoreNullLog)
            {
                MLog.LogError("GetComponent return null.");
            }

            return (T)(object)null;
        }

        return component;
    }

    /// <summary>
    /// Unlike the single-component overloads, this one always logs failures and has no flag to
    /// suppress them; an empty array is returned as is.
    /// </summary>
    public static T[] GetComponents<T>(GameObject val, string path) where T : UnityEngine.Component
    {
        if (null == val)
        {
            MLog.LogError("val is Null");
            return null;
        }
        Transform trTarget = val.transform.Find(path);
        if (null == trTarget)
        {
            MLog.LogError("trTarget is Null");
            return null;
        }

        T[] components = trTarget.GetComponents<T>();
        if (components == null)
        {
            MLog.LogError("GetComponents return null.");
            return null;
        }

        return components;
    }

    /// <summary>
    /// Returns the transform that comes right after the first name containing path, in
    /// GetComponentsInChildren pre-order with target itself first. That is the match's first child
    /// if it has one, otherwise whatever follows in the traversal. Inactive objects are skipped,
    /// and reaching the end gives null.
    /// </summary>
    public static GameObject FindCharacterInChildren(GameObject target, string path)
    {
        bool isFinded = false;
        Transform[] transforms = target.GetComponentsInChildren<Transform>();
        foreach (Transform transform in transforms)
        {
            if (transform.name.Contains(path) && !isFinded)
            {
                isFinded = true;
                continue;
            }
            else if (isFinded)
            {
                return transform.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// A Transform.Find wrapper that logs a warning, not an error, on failure unless told not to.
    /// </summary>
    public static GameObject Find(GameObject target, string path, bool isIgnoreNullLog = false)
    {
        Transform tManager = target.transform.Find(path);

        if (tManager == null)
        {
            if (!isIgnoreNullLog)
            {
                MLog.LogWarning("Find fail: " + path);
            }

            return null;
        }

        return tManager.gameObject;
    }


    /// <summary>
    /// Finds the container at path, then returns the child whose UIGridReuseItem._Index equals
    /// childIndex, rather than the child at that position. Children without the component are
    /// skipped.
    /// </summary>
    public static GameObject FindChild(GameObject target, string path, int childIndex, bool isIgnoreNullLog = false)
    {
        Transform tManager = target.transform.Find(path);
        // These two early returns give null without any log, even when isIgnoreNullLog is false.
        if (tManager.childCount <= 0)
        {
            return null;
        }

        // For example with 5 children, childIndex 7 returns here, while childIndex 5 passes this
        // check and is searched by _Index.
        if (tManager.childCount < childIndex)
        {
            return null;
        }

        Transform child = null;
        // child is reset to null on every non-matching pass, so after the loop it is non-null only
        // when the break was taken.
        for (int i = 0; i < tManager.childCount; i++)
        {
            child = tManager.GetChild(i);
            UIGridReuseItem item = child.gameObject.GetComponent<UIGridReuseItem>();
            if(item == null)
            {
                child = null;
                continue;
            }

            if(item._Index == childIndex)
            {
                break;
            }
            child = null;
            
        }

        if (child == null)
        {
            if (!isIgnoreNullLog)
            {
                MLog.LogError("Find fail: " + path);
            }

            return null;
        }

        return child.gameObject;
    }

    #region game logic related utility

    public static long GetCharacterResellPrice(Character character)
    {
        // Indexes the grade table by grade, then by enchant_value - 1, so enchant 1 reads the
        // first price entry.
        CHARACTER_GRADE_PRICE priceInfo = DataManager.instance._charGradePriceMap[(int)character.grade][(int)character.enchant_value - 1];
        return priceInfo.resell_priceValue;
    }

    public static int GetUserMaxLevel()
    {
        return DataManager.instance._userLevelInfoList.Count;
    }

    /// <summary>
    /// For each i from 1, tests whether exp lies in [limitExp of entry i-1, limitExp of entry i).
    /// For example with limitExp values 0, 100, 300 and 600, exp 150 gives level 2, and exp 650 or
    /// 700 gives the maximum, 4. An exp below the first entry's limitExp matches no range and also
    /// returns the maximum.
    /// </summary>
    public static int GetUserLevel(long exp)
    {
        int maxlevel = GetUserMaxLevel();
        for (int i = 1; i < DataManager.instance._userLevelInfoList.Count; i++)
        {
            int idx = i - 1;

            // The loop bound is Count, which equals maxlevel, so i never reaches maxlevel inside
            // the loop; the maximum comes from the return after the loop.
            if (i == maxlevel)
                return maxlevel;

            USER_LEVEL_INFO curLevelInfo = DataManager.instance._userLevelInfoList[idx];
            USER_LEVEL_INFO nextLevelInfo = DataManager.instance._userLevelInfoList[idx+1];

            if (exp >= curLevelInfo.limitExp && exp < nextLevelInfo.limitExp)
            {
                return i;
            }
        }
        return maxlevel;
    }

    /// <summary>
    /// Picks the community icon by the client language: one sprite for Chinese, one for Japanese,
    /// and a third for every other language.
    /// </summary>
    public static void SetCommunityIco(UISprite sp)
    {
        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_CHINESE)
        {
            sp.spriteName = "setting_ico_du";
        }
        else if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_JAPANESE)
        {
            sp.spriteName = "setting_ico_nv";
        }
        else
        {
            sp.spriteName = "setting_ico_fb";
        }
    }

    /// <summary>
    /// NONE clears the texture and returns. Any other grade is mapped to a texture name, resolved
    /// to a full path with the rank-icon path type, and loaded.
    /// </summary>
    public static void SetGuildRankIco(UITexture tex, Define.GUILD_RANK_GRADE grade)
    {
        if(Define.GUILD_RANK_GRADE.NONE == grade)
        {
            tex.mainTexture = null;
            return;
        }

        string path = string.Empty;

        // A grade outside these five leaves path empty, and the empty name is still passed on.
        if (Define.GUILD_RANK_GRADE.BRONZE == grade) path = "common_guild_rank_bronze";
        else if (Define.GUILD_RANK_GRADE.SILVER == grade) path = "common_guild_rank_silver";
        else if (Define.GUILD_RANK_GRADE.GOLD == grade) path = "common_guild_rank_gold";
        else if (Define.GUILD_RANK_GRADE.PLATINUM == grade) path = "common_guild_rank_platinum";
        else if (Define.GUILD_RANK_GRADE.DIAMOND == grade) path = "common_guild_rank_champion";

        string fullPath = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.RANK_ICON, path);

        UtilForNGUI.SetTexture2(tex, fullPath);
    }

    /// <summary>
    /// Asks DataManager for the reward row matching both rank point and rank; with no row the
    /// texture is cleared, otherwise that row's displayResource is loaded as a rank icon.
    /// </summary>
    public static void SetRankIco(UITexture tex, long rankPoint, long rank, bool isCapital = false)
    {
        RANK_REWARD_INFO info = DataManager.instance.GetContainsRankRewardInfo(rankPoint, rank, isCapital);
        if (info == null)
        {
            tex.mainTexture = null;
            return;
        }

        string fullPath = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.RANK_ICON, info.displayResource);

        UtilForNGUI.SetTexture2(tex, fullPath);
    }

    /// <summary>
    /// The name from GetTextureNameFromItemType is passed straight to SetTexture2, with no
    /// GetFullTextureName step.
    /// </summary>
    public static void SetPriceIco(UITexture tex, int itemType)
    {
        string texName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)itemType);

        UtilForNGUI.SetTexture2(tex, texName);
    }

    public static void SetNationalFlag(UITexture tex, int flagID)
    {
        // A flag id of 0 falls back to id 1 before the lookup.
        if (flagID == 0) flagID = 1;
        NationalFlagInfo info = DataManager.instance.GetNationalFlagInfo(flagID);
        string fullPath = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, info.resourcePath);

        UtilForNGUI.SetTexture2(tex, fullPath);
    }

    /// <summary>
    /// Shows the default profile icon when the guild member is not in GuildManager; otherwise uses
    /// the member record overload.
    /// </summary>
    public static void SetGuildUserPic(UITexture tex, long seq)
    {
        GuildUserInfo guildUserInfo = GuildManager.instance.GetGuildUserInfo(seq);
        if(guildUserInfo == null)
        {
            UtilForNGUI.SetTexture2(tex, "Sprite/defaultProfileIcon");
            return;
        }
        SetGuildUserPic(tex, guildUserInfo);
    }

    /// <summary>
    /// Clears the texture first, so if the portrait lookup fails the texture stays empty. Uses the
    /// Facebook Graph picture URL only when the picture is not rejected, the SNS type is Facebook
    /// and an SNS id is present; otherwise uses the character portrait sprite.
    /// </summary>
    public static void SetGuildUserPic(UITexture tex, GuildUserInfo guildUserInfo)
    {
        tex.mainTexture = null;

        bool rejectProfileImage = guildUserInfo.picture_reject_flag;
        int charId = guildUserInfo.iteminfo_char_ID;
        string sUrl = guildUserInfo.picture_url;
        Define.SNSTYPE snsType = guildUserInfo.sns_type;
        string snsId = guildUserInfo.sns_uid;

        //showProfileImage On/Off -> 서버에서 처리
        if (!rejectProfileImage && Define.SNSTYPE.SNS_FACEBOOK == snsType && snsId.Length > 0)
        {
            UtilForNGUI.SetProfileImageFromURL(tex, Facebook.Unity.Constants.GraphUrl.ToString() + snsId + "/picture");
        }
        else
        {
            ITEM_CHARACTER itemInfo;
            // A character id of 0 is read as id 1 for the item lookup, while the error log still
            // reports the original id.
            int van = (charId == 0) ? 1 : charId;  // old client has no_van character

            if (false == DataManager.instance.GetItemInfo(van, out itemInfo))
            {
                MLog.LogError("Invalid item info id: " + charId);
                return;
            }

            string path = string.Format("Sprite/ingame_portrait/{0}", itemInfo.portraitName);

            UtilForNGUI.SetTexture2(tex, path);
        }
    }

    /// <summary>
    /// Looks for seq among the accrued-joy rankers, which are fetched by 1-based rank, and applies
    /// the same picture rule as SetGuildUserPic. If no ranker matches, the default profile icon is
    /// set.
    /// </summary>
    public static void SetRankUserPic(UITexture tex, long seq)
    {
        if (null == tex)
            return;

        for (int i = 0; i < Singleton<FriendManager>.instance.AccrueJoyRankerCount; ++i)
        {
            UserInfo userInfo = Singleton<FriendManager>.instance.GetAccrueJoyRanker(i + 1);
            if (userInfo.userkey != seq)
                continue;

            tex.mainTexture = null;

            bool rejectProfileImage = userInfo.picture_reject_flag;
            int charId = userInfo.iteminfo_char_ID;
            string sUrl = userInfo.picture_url;
            Define.SNSTYPE snsType = userInfo.sns_type;
            string snsId = userInfo.sns_uid;


            //showProfileImage On/Off -> 서버에서 처리
            if (!rejectProfileImage && Define.SNSTYPE.SNS_FACEBOOK == snsType && snsId.Length > 0)
            {
                UtilForNGUI.SetProfileImageFromURL(tex, Facebook.Unity.Constants.GraphUrl.ToString() + snsId + "/picture");
            }
            else
            {
                ITEM_CHARACTER itemInfo;
                int van = (charId == 0) ? 1 : charId;  // old client has no_van character

                if (false == DataManager.instance.GetItemInfo(van, out itemInfo))
                {
                    MLog.LogError("Invalid item info id: " + charId);
                    return;
                }

                string path = string.Format("Sprite/ingame_portrait/{0}", itemInfo.portraitName);

                UtilForNGUI.SetTexture2(tex, path);
            }

            // Returns after the first match, including when the portrait lookup failed, so the
            // default icon below is used only when no ranker matched.
            return;
        }

        UtilForNGUI.SetTexture2(tex, "Sprite/defaultProfileIcon");
    }

    /// <summary>
    /// Reports Facebook only when the saved login mode is Facebook and the Facebook adapter holds a
    /// non-empty user id; in every other case it returns SNS_BEGIN.
    /// </summary>
    public static Define.SNSTYPE GetUserSnsType()
    {
        if (PlayerPrefs.GetInt("LOGIN_MODE") == (int)Define.LOGIN_MODE.FACEBOOK &&
            !string.IsNullOrEmpty(Aether.Facebook.Manager.userAdapter.GetUserId()))
        {
            return Define.SNSTYPE.SNS_FACEBOOK;
        }

        return Define.SNSTYPE.SNS_BEGIN;
    }

    /// <summary>
    /// Returns the Facebook user id when GetUserSnsType says Facebook, otherwise an empty string.
    /// </summary>
    public static string GetUserSnsUid()
    {
        Define.SNSTYPE snsType = GetUserSnsType();
        if (snsType == Define.SNSTYPE.SNS_FACEBOOK)
        {
            return Aether.Facebook.Manager.userAdapter.GetUserId();
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Fills the picture inputs from local data for the player's own account, or from FriendManager
    /// for anyone else, then applies the shared rule: Facebook picture when allowed, otherwise the
    /// character portrait.
    /// </summary>
    public static void SetUserPic(UITexture tex, long seq)
    {
        bool rejectProfileImage = false;
        int charId = 0;
        string sUrl = string.Empty;
        Define.SNSTYPE snsType = Define.SNSTYPE.SNS_BEGIN;
        string snsId = string.Empty;

        tex.mainTexture = null;

        if (seq == GameGlobal.Instance().OwnerInfo.accountSeq)
        {
            // For the own account, the ShowProfilePhoto preference defaults to 1, meaning the
            // picture is shown; any other stored value rejects it.
            rejectProfileImage = PlayerPrefs.GetInt("ShowProfilePhoto", 1) == 1 ? false : true;
            charId = GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID;
            sUrl = DradevoController.instance.GetProfileImage();
            snsType = GetUserSnsType();
            snsId = GetUserSnsUid();
        }
        else
        {
            // Tries friends, then recommended friends, then requested friends, then search
            // results. A user found in none of them leaves the texture cleared with no log.
            UserInfo userInfo = Singleton<FriendManager>.instance.GetFriend(seq);
            if (null == userInfo)
            {
                userInfo = Singleton<FriendManager>.instance.GetRecommendedFriend(seq);
                if (null == userInfo)
                {
                    userInfo = Singleton<FriendManager>.instance.GetRequestedFriend(seq);
                    if (null == userInfo)
                    {
                        userInfo = Singleton<FriendManager>.instance.GetSearchResult(seq);
                        if (null == userInfo)
                        {
                            return;
                        }
                    }
                }
            }

            rejectProfileImage = userInfo.picture_reject_flag;
            charId = userInfo.iteminfo_char_ID;
            sUrl = userInfo.picture_url;
            snsType = userInfo.sns_type;
            snsId = userInfo.sns_uid;
        }

        //showProfileImage On/Off -> 서버에서 처리
        if (!rejectProfileImage && Define.SNSTYPE.SNS_FACEBOOK == snsType && snsId.Length > 0)
        {
            UtilForNGUI.SetProfileImageFromURL(tex, Facebook.Unity.Constants.GraphUrl.ToString() + "/" + snsId + "/picture?type=normal");
        }
        else
        {
            ITEM_CHARACTER itemInfo;
            int van = (charId == 0) ? 1 : charId;  // old client has no_van character

            if (false == DataManager.instance.GetItemInfo(van, out itemInfo))
            {
                MLog.LogError("Invalid item info id: " + charId);
                return;
            }

            string path = string.Format("Sprite/ingame_portrait/{0}", itemInfo.portraitName);

            UtilForNGUI.SetTexture2(tex, path);
        }
    }

    /// <summary>
    /// Checks that receiving receiveVal more of an item would not pass its cap, and shows a toast
    /// and returns false when it would. Caps come from _globalDataList by position: 0 cash, 1 paid
    /// cash, 2 gold, 3 joy, 4 dice dust, 6 mileage. Skill cards and skill card tickets are both
    /// checked against the skill card list size. Any other item type returns true.
    /// </summary>
    public static bool CanReceiveItem(Define.ITEM_TYPE itemType, long receiveVal)
    {
        if (itemType == Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)
        {
            long skillCnt = GameGlobal.Instance().Inventory._skillCardList.Count;
            long skillMaxCnt = GameGlobal.Instance().Inventory.skillCardMaxCount;

            if (skillCnt + receiveVal > skillMaxCnt)
            {
                PopupManager.ShowToastID("s1936");
                return false;
            }
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET)
        {
            long skillCnt = GameGlobal.Instance().Inventory._skillCardList.Count;
            long skillMaxCnt = GameGlobal.Instance().Inventory.skillCardMaxCount;

            if (skillCnt + receiveVal > skillMaxCnt)
            {
                PopupManager.ShowToastID("s1936");
                return false;
            }
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_CASH)
        {
            // For example with a cap of 1000 and 950 held, receiving 50 is allowed (1000 is not
            // over the cap) while receiving 51 is refused.
            long cash_maxValue = DataManager.instance._globalDataList[0].value;
            long cash_value = GameGlobal.Instance().WalletInfo.cash_value;

            if (receiveVal + cash_value > cash_maxValue)
            {
                PopupManager.ShowToastID("s1938");
                return false;
            }
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_CASH_P)
        {
            long cash_p_maxValue = DataManager.instance._globalDataList[1].value;
            long cash_p_value = GameGlobal.Instance().WalletInfo.cash_p_value;

            if (receiveVal + cash_p_value > cash_p_maxValue)
            {
                PopupManager.ShowToastID("s1938");
                return false;
            }
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_GOLD)
        {
            long gold_maxValue = DataManager.instance._globalDataList[2].value;
            long gold_value = GameGlobal.Instance().WalletInfo.gold_value;

            if (receiveVal + gold_value > gold_maxValue)
            {
                PopupManager.ShowToastID("s1939");
                return false;
            }
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST)
        {
            long dice_dust_maxValue = DataManager.instance._globalDataList[4].value;
            long dice_dust_value = GameGlobal.Instance().WalletInfo.dust_value;

            if (receiveVal + dice_dust_value > dice_dust_maxValue)
            {
                PopupManager.ShowToastID("s1940");
                return false;
            }
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_JOY)
        {
            long joy_maxValue = DataManager.instance._globalDataList[3].value;
            long joy_value = GameGlobal.Instance().WalletInfo.joy_value;

            if (receiveVal + joy_value > joy_maxValue)
            {
                PopupManager.ShowToastID("s2179");
                return false;
            }
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_MILEAGE_POINT)
        {
            long mileage_maxValue = DataManager.instance._globalDataList[6].value;
            long mileage_value = GameGlobal.Instance().WalletInfo.mileage_value;

            if (receiveVal + mileage_value > mileage_maxValue)
            {
                PopupManager.ShowToastID("MAX_MILEAGE_POINT");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Only gold and joy purchases are checked against their caps, both with the same toast key.
    /// Every other item type is refused with a plain toast.
    /// </summary>
    public static bool CanBuyShopItem(Define.ITEM_TYPE itemType, long receiveVal)
    {
        if (itemType == Define.ITEM_TYPE.ITEM_TYPE_GOLD)
        {
            long gold_maxValue = DataManager.instance._globalDataList[2].value;
            long gold_value = GameGlobal.Instance().WalletInfo.gold_value;

            if (receiveVal + gold_value > gold_maxValue)
            {
                PopupManager.ShowToastID("s2180");
                return false;
            }
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_JOY)
        {
            long joy_maxValue = DataManager.instance._globalDataList[3].value;
            long joy_value = GameGlobal.Instance().WalletInfo.joy_value;

            if (receiveVal + joy_value > joy_maxValue)
            {
                PopupManager.ShowToastID("s2180");
                return false;
            }
        }
        else
        {
            PopupManager.ShowToast("T:Invalid CanBuyShopItem");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Picks the message key and the shop tab from the item type; any type other than cash, gold or
    /// joy uses a generic key with the in-app tab. OK closes the owner popup if given, clears all
    /// popups and switches to the shop scene.
    /// </summary>
    public static void ShowMoveToShopPopup(Define.ITEM_TYPE itemType, POPUP_Base ownerPopup = null)
    {
        string textKey = string.Empty;
        if (itemType == Define.ITEM_TYPE.ITEM_TYPE_CASH)
        {
            textKey = "s1929";
            // currentShopType is written before the popup appears, so it keeps the new value even
            // if the player cancels.
            GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.INAP;
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_GOLD)
        {
            textKey = "s1928";
            GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.GOLD;
        }
        else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_JOY)
        {
            textKey = "buy_more_joy";
            GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.JOY;
        }
        else
        {
            textKey = "p_goshop";
            GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.INAP;
        }

        var param = new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.OKCANCEL,
            message = StringManager.Instance().GetString(textKey),
            okAction = () =>
            {
                // The previous-sequence value is recorded before the owner popup closes, while its
                // PopupInfo is still readable.
                if (ownerPopup != null)
                {
                    SetLackPropertyPreviousSequence(ownerPopup._PopupInfo, GameGlobal.Instance().currentShopType);
                    PopupManager.ClosePopupEx(ownerPopup._PopupInfo, ownerPopup.gameObject);
                }
                GUIManager.Instance.ClearAllPopup();
                GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SHOP, false, false, true);
            }
        };

        PopupManager.ShowPopupEx(param);
    }

    /// <summary>
    /// Only a CHARACTER_BUY popup records a return point: the in-app tab maps to the premium tab
    /// and the gold tab to the normal tab. A joy shop type leaves the stored value unchanged.
    /// </summary>
    private static void SetLackPropertyPreviousSequence(PopupInfo popupInfo, GameGlobal.SHOP_SLOT_TYPES shopSlotType)
    {
        if (popupInfo.popupType == PopupManager.POPUPTYPE.CHARACTER_BUY)
        {
            if (shopSlotType == GameGlobal.SHOP_SLOT_TYPES.INAP)
            {
                GameGlobal.Instance()._lackPropertyPreviousSequence = GameGlobal.LACK_PROPERTY_PREVIOUS_SEQUENCE.CHARACTER_BUY_POPUP_TAB_PREMIUM;
            }
            else if (shopSlotType == GameGlobal.SHOP_SLOT_TYPES.GOLD)
            {
                GameGlobal.Instance()._lackPropertyPreviousSequence = GameGlobal.LACK_PROPERTY_PREVIOUS_SEQUENCE.CHARACTER_BUY_POPUP_TAB_NORMAL;
            }
        }
    }

    /// <summary>
    /// Returns whether the wallet covers value for cash, gold, joy or mileage. Any other item type
    /// counts as not covered. On failure, with needShow set, cash, gold and joy open the
    /// move-to-shop popup, and every other type gets a low-wallet toast.
    /// </summary>
    public static bool CheckWallet(Define.ITEM_TYPE itemType, long value, POPUP_Base ownerPopup = null, bool needShow = true)
    {
        WALLET_INFO walletInfo = GameGlobal.Instance().WalletInfo;
        bool bFind = false;

        switch (itemType)
        {
            case Define.ITEM_TYPE.ITEM_TYPE_CASH:
                // Cash is checked against free and paid cash together; for example 30 cash plus 20
                // paid cash covers a price of 50.
                bFind = value <= (walletInfo.cash_p_value + walletInfo.cash_value); break;
            case Define.ITEM_TYPE.ITEM_TYPE_GOLD:
                bFind = value <= walletInfo.gold_value; break;
            case Define.ITEM_TYPE.ITEM_TYPE_JOY:
                bFind = value <= walletInfo.joy_value; break;
            case Define.ITEM_TYPE.ITEM_TYPE_MILEAGE_POINT:
                bFind = value <= walletInfo.mileage_value; break;
        }

        if (bFind == false && needShow == true)
        {
            if (itemType == Define.ITEM_TYPE.ITEM_TYPE_GOLD ||
                itemType == Define.ITEM_TYPE.ITEM_TYPE_CASH ||
                itemType == Define.ITEM_TYPE.ITEM_TYPE_JOY)
            {
                ShowMoveToShopPopup(itemType, ownerPopup);
            }
            else
            {
                string message = StringManager.Instance().GetLowWalletMessage(itemType);
                PopupManager.ShowToast(message);
            }

            
        }

        return bFind;
    }

    /// <summary>
    /// Adds a child that darkens and blocks the whole view: a black 10000 by 10000 texture at depth
    /// 0 with a trigger BoxCollider of the same size, so clicks hit it instead of widgets behind
    /// it.
    /// </summary>
    public static GameObject AddLockBack(GameObject go)
    {
        GameObject lockBack = new GameObject("LockBack");
        lockBack.layer = go.layer;
        lockBack.transform.parent = go.transform;

        UITexture texture = NGUITools.AddChild<UITexture>(lockBack);
        texture.width = 10000;
        texture.height = 10000;
        texture.depth = 0;

        UtilForNGUI.SetTexture2(texture, "Sprite/bg_black_screen");

        BoxCollider collider = texture.gameObject.AddComponent<BoxCollider>();
        collider.center = new Vector3(0, 0, 0);
        collider.size = new Vector3(10000, 10000, 0);
        collider.isTrigger = true;

        // NGUITools.SetLayer also applies the layer to the texture child created by AddChild, so
        // the UI camera for go's layer both draws it and raycasts against it.
        NGUITools.SetLayer(lockBack, go.layer);

        return lockBack;
    }

    /// <summary>
    /// An invisible input blocker: a bare UIWidget at depth 1000 with a 10000 by 10000 trigger
    /// collider and no texture.
    /// </summary>
    public static GameObject AddLockInput(GameObject go)
    {
        GameObject lockInput = new GameObject("LockInput");
        lockInput.layer = go.layer;
        lockInput.transform.parent = go.transform;


        UIWidget widget = lockInput.AddComponent<UIWidget>();
        widget.depth = 1000;

        BoxCollider collider = lockInput.AddComponent<BoxCollider>();
        collider.center = new Vector3(0, 0, 0);
        collider.size = new Vector3(10000, 10000, 0);
        collider.isTrigger = true;

        return lockInput;
    }

    /// <summary>
    /// Returns a number in [min, max] that differs from restrictNum, trying up to ten times.
    /// </summary>
    public static int GetRandomNum(int min, int max, int restrictNum = -1)
    {
        int maxCnt = 10;
        for (int i = 0; i < maxCnt; i++)
        {
            // Random.Range with int arguments excludes its upper bound, hence max + 1 to include
            // max.
            int randomNum = UnityEngine.Random.Range(min, max + 1);
            if(randomNum != restrictNum)
            {
                return randomNum;
            }
        }

        // After ten hits on restrictNum, min is returned unchecked. For example min = max = 3 with
        // restrictNum 3 returns 3.
        return min;
    }

    public static bool IsGuildMatch(Define.PLAY_TYPE playType)
    {
        if(playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rounds to the nearest 10, half up for non-negative input: 1234 gives 123.4 + 0.5, truncated
    /// to 123, so 1230, while 1235 gives 1240. The cast truncates toward zero, so negative input
    /// rounds toward zero on halves.
    /// </summary>
    public static long GetMoneyFromDoubleType(double dValue)
    {
        return (long)(dValue * 0.1f + 5e-1f) * 10;
    }

    /// <summary>
    /// Sets each ModifyColor's sibling SpriteRenderer, inactive ones included, to that component's
    /// own colour at colorIndex; objects without a SpriteRenderer are skipped.
    /// </summary>
    public static void SetSDCharacterColor(GameObject goSDCharacter, int colorIndex)
    {
        if (goSDCharacter == null)
            return;

        ModifyColor[] modifyColorList = goSDCharacter.GetComponentsInChildren<ModifyColor>(true);
        foreach (ModifyColor modifyColor in modifyColorList)
        {
            SpriteRenderer spriteRenderer = modifyColor.gameObject.GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
                continue;

            spriteRenderer.color = modifyColor._colors[colorIndex];
        }
    }

    /// <summary>
    /// True while at least one incoming friend request is pending.
    /// </summary>
    public static bool IsFriendAlertOn()
    {
        if (Singleton<FriendManager>.instance._lstRequestedFriend.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True as soon as any friend or Facebook friend entry reports a receivable gift; null entries
    /// are skipped.
    /// </summary>
    public static bool IsCanReceiveFriendGift()
    {
        foreach (var iter in Singleton<FriendManager>.instance._mapFriendUserInfo)
        {
            if (iter.Value != null && iter.Value.IsReceivedEnabled())
            {
                return true;
            }
        }

        foreach (var iter in Singleton<FriendManager>.instance._mapFacebookUserInfo)
        {
            if (iter.Value != null && iter.Value.IsReceivedEnabled())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Chains two loads, friends first and then the guild user list, and calls cb after the second;
    /// cb runs whatever success flag the guild call reports.
    /// </summary>
    public static void LoadCommunityUserInfo(System.Action cb)
    {
        Singleton<FriendManager>.instance.LoadFriend(() =>
        {
            GuildManager.instance.SendGuildUserInfoList((bool s) =>
            {
                if (cb != null)
                {
                    cb();
                }
            }, true);
        }, true, true);
    }

    //[점보룰렛] CLASS목록 화면 > CLASS 리스트 Cell Layout > CLASS입장 버튼
    public static Define.CLASS_ENTER_TYPE GetClassEnterType(Define.PLAY_TYPE playType)
    {
        // In a non-live build, an own nickname containing "fake" allows every class, before any
        // other rule.
        if (!BuildSetting._isLiveBinary &&
            (System.Text.Encoding.UTF8.GetString(GameGlobal.Instance().OwnerInfo.nickName).Contains("fake")))
        {
            return Define.CLASS_ENTER_TYPE.POSSIBLE;
        }

        // Free and invite play types are always possible, and guild match types depend only on
        // whether the guild match is open; every other type is checked against the joy range of
        // its class grade row.
        if (playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_2 ||
        playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_3 ||
        playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_4 ||
        playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_4 ||
        playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2 ||
        playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3 ||
        playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_4 ||
        playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4)
        {
            return Define.CLASS_ENTER_TYPE.POSSIBLE;
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR)
        {
            if (false == GuildManager.instance.IsGuildMatchTime())
            {
                return Define.CLASS_ENTER_TYPE.IMPOSSIBLE_CLOSE_GUILD_MATCH;
            }
            return Define.CLASS_ENTER_TYPE.POSSIBLE;
        }

        CLASS_GRADE_INFO classGradeInfoType = null;

        long joyValue = GameGlobal.Instance().WalletInfo.joy_value;
        classGradeInfoType = DataManager.instance._classGradeInfoMap[(int)playType];

        if (classGradeInfoType == null)
        {
            return Define.CLASS_ENTER_TYPE.IMPOSSIBLE;
        }

        // A limitJoyMax of -1 means no upper limit. For example with a minimum of 1000 and a
        // maximum of 5000, joy 6000 is over, joy 3000 is possible, and joy 500 is possible only
        // with a matching channel ticket.
        long limitJoyMax = (classGradeInfoType.limitJoyMax == -1) ? long.MaxValue : classGradeInfoType.limitJoyMax;
        if (joyValue <= limitJoyMax)
        {
            if (classGradeInfoType.limitJoyMin <= joyValue)
            {
                return Define.CLASS_ENTER_TYPE.POSSIBLE;
            }
            else         // joyValue < minValue
            {
                // The ticket checked is the channel ticket whose item id is tied to this class's
                // minimum joy; holding one or more allows entry by ticket.
                int itemCount = GameGlobal.Instance().Inventory.GetOtherItemCount(Define.ITEM_TYPE.ITEM_TYPE_CHANNEL_TICKET, DataManager.instance.GetChannelTicketItemID(classGradeInfoType.limitJoyMin));
                if (0 < itemCount)
                {
                    return Define.CLASS_ENTER_TYPE.USE_TICKET;    //[점보룰렛] CLASS목록 화면 > CLASS 리스트 Cell Layout > 이용권 사용중일때 버튼상태
                }
            }
        }
        else         // maxValue < joyValue
        {
            return Define.CLASS_ENTER_TYPE.IMPOSSIBLE_OVER_JOY;   //[점보룰렛] CLASS목록 화면 > CLASS 리스트 Cell Layout > JOY가 높아서 아무것도 못하는 상태
        }

        // Reached only when joy is below the minimum and no ticket is held, so this returns
        // lack-of-joy; the IMPOSSIBLE return after it is not reached by that path.
        if (classGradeInfoType.limitJoyMin > joyValue)
        {
            return Define.CLASS_ENTER_TYPE.IMPOSSIBLE_LACK_JOY;   //[점보룰렛] CLASS목록 화면 > CLASS 리스트 Cell Layout > JOY가 부족해서 아무것도 못하는 상태
        }

        return Define.CLASS_ENTER_TYPE.IMPOSSIBLE;
    }

    /// <summary>
    /// Stores the seq of the channel ticket to use only when GetClassEnterType returns USE_TICKET
    /// and the ticket is found. Every other result, including plain POSSIBLE, resets the stored seq
    /// to 0.
    /// </summary>
    public static void SetUserItemSeqTicket(Define.PLAY_TYPE playType)
    {
        Define.CLASS_ENTER_TYPE result = util.GetClassEnterType(playType);
        if (result == Define.CLASS_ENTER_TYPE.IMPOSSIBLE ||
            result == Define.CLASS_ENTER_TYPE.IMPOSSIBLE_LACK_JOY ||
            result == Define.CLASS_ENTER_TYPE.IMPOSSIBLE_OVER_JOY)
        {
            GameGlobal.Instance().userItemSeq_ticket = 0;
        }
        else if (result == Define.CLASS_ENTER_TYPE.USE_TICKET)
        {
            CLASS_GRADE_INFO classInfo = DataManager.instance.GetClassGradeInfo((int)playType);
            USER_ITEM_OTHER useItem = GameGlobal.Instance().Inventory.GetOtherItem(Define.ITEM_TYPE.ITEM_TYPE_CHANNEL_TICKET, DataManager.instance.GetChannelTicketItemID(classInfo.limitJoyMin));
            if (useItem != null)
            {
                GameGlobal.Instance().userItemSeq_ticket = useItem.seq;
            }
            else
            {
                GameGlobal.Instance().userItemSeq_ticket = 0;
            }
        }
        else
        {
            GameGlobal.Instance().userItemSeq_ticket = 0;
        }
    }

    /// <summary>
    /// Plays the popup-open effect as a non-BGM sound from a path outside asset bundles.
    /// </summary>
    public static void PlayPopupInSound()
    {
        SoundInfo si = new SoundInfo();
        si.isBGM = false;
        si.soundName = "ExcludeAssetBundle/Sound/FX_Popup_In";
        SoundManager.instance.Play(si);
    }

    public static void PlayPopupOutSound()
    {
        SoundInfo si = new SoundInfo();
        si.isBGM = false;
        si.soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out";
        SoundManager.instance.Play(si);
    }

    /// <summary>
    /// Returns the existing component of type T on go, adding one only when none exists.
    /// </summary>
    public static T GetOrAddComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>() as T;
        }

        return component;
    }

    /// <summary>
    /// True when the component or its GameObject is gone, Unity's == treating destroyed objects as
    /// null, or when the network layer is showing its disconnect popup.
    /// </summary>
    public static bool Disconnected(Component c)
    {
        if (c == null || c.gameObject == null || NetworkProcess.Instance()._showDisconnectPopup)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only skill card mail can count as a hot deal, and then only when its item id is a key in the
    /// hot-deal skill card table.
    /// </summary>
    public static bool IsHotDealItem(USER_MAIL_INFO mailInfo)
    {
        if (mailInfo.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)
        {
            return DataManager.instance._hotDealSkillCardInfoMap.ContainsKey(mailInfo.iteminfo_ID);
        }
        return false;
    }


    /// <summary>
    /// Shows a character's stat buff panel only inside its active window, and otherwise hides
    /// go_buff_stat. It reuses an existing Character_Stat_Info child or instantiates the prefab
    /// under go_buff_stat, then fills the stat and date labels.
    /// </summary>
    public static void ShowBuffStat(GameObject go_buff_stat, int char_id, int depth = -1, bool show_remain_time = false)
    {
        if (go_buff_stat == null)
        {
            MLog.LogError("ShowBuffStat buff stat object null");
            return;
        }

        CharacterStatBuffInfo info = null;

        if (false == DataManager.instance._mapCharacterStatBuffInfoMap.TryGetValue(char_id, out info))
        {
            go_buff_stat.SetActive(false);
            return;
        }

        long start_time = TimeManager.ToUTCTime(info.start_time);
        long end_time   = TimeManager.ToUTCTime(info.end_time);
        long cur_time   = TimeManager.GetCurrntUTCTime();
        // The window includes start_time and excludes end_time; the comparison uses UTC values
        // from TimeManager.
        if (start_time > cur_time || end_time <= cur_time)
        {
            go_buff_stat.SetActive(false);
            return;
        }

        go_buff_stat.SetActive(true);

        GameObject go_buff_stat_info = null;
        // Finds the info child by substring match, so any descendant whose name contains
        // Character_Stat_Info is reused.
        Transform tf_buff_stat_info = FindChildRecursive(go_buff_stat.transform, "Character_Stat_Info");
        if (null != tf_buff_stat_info)
            go_buff_stat_info = tf_buff_stat_info.gameObject;
        if (go_buff_stat_info == null)
        {
            GameObject tmpObjc = ResourceManager.Load<GameObject>("UI/Prefab/OutGame/Character_Stat_Info");
            go_buff_stat_info = ResourceManager.Instantiate(tmpObjc, go_buff_stat.transform);
        }

        NGUITools.SetLayer(go_buff_stat_info, go_buff_stat.layer);

        UISprite sprite = util.GetComponent<UISprite>(go_buff_stat_info, "bg");
        // When depth is given, the background goes one above it; the stat and date labels are then
        // stacked at background + 1 and + 2 so they draw on top.
        sprite.depth = depth > -1 ? depth + 1 : sprite.depth;

        int stat_value = info.stat_value;
        string stat_string_key = info.stat_string_key;
        string time_string_key = info.time_string_key;

        string stat_string = string.Format(StringManager.Instance().GetString(stat_string_key), stat_value);
        UILabel label_stat = util.GetComponent<UILabel>(go_buff_stat_info, "label_stat");
        label_stat.text = stat_string;
        label_stat.depth = sprite.depth + 1;

        System.DateTime local_start_time = System.DateTime.Parse(info.start_time);
        System.DateTime local_end_time = System.DateTime.Parse(info.end_time);
        string time_string = string.Empty;

        if (false == show_remain_time)
        {
            // Dates are shown as year.month.day with no zero padding, taken from DateTime.Parse of
            // the raw strings rather than the UTC values used above.
            string start_time_string = string.Format("{0}.{1}.{2}", local_start_time.Year, local_start_time.Month, local_start_time.Day);        
            string end_time_string = string.Format("{0}.{1}.{2}", local_end_time.Year, local_end_time.Month, local_end_time.Day);        
            time_string = string.Format(StringManager.Instance().GetString(time_string_key), start_time_string, end_time_string);
        }
        else
        {
            long remain_time = end_time - cur_time;
            // A remaining time above 86400 in TimeManager's units uses the day format; anything up
            // to that uses hours, minutes and seconds.
            if (remain_time > 86400)
                time_string = StringManager.Instance().TimeToStrDay(remain_time);
            else
                time_string = StringManager.Instance().TimeToStrHMS(remain_time);
        }

        UILabel label_date = util.GetComponent<UILabel>(go_buff_stat_info, "label_date");
        label_date.text = time_string;
        label_date.depth = sprite.depth + 2;
    }

    /// <summary>
    /// Requires a VIP tier with at least one free skill ticket. It is then true when the free skill
    /// card timer has run out, or when the first vip_privilege entry is below the tier's ticket
    /// count.
    /// </summary>
    public static bool IsAbleVipEnhanceFreeSkillCard()
    {
        var vipInfo = DataManager.instance.ExpToVipInfo(GameGlobal.Instance().privileageInfo.vip_exp);
        if (vipInfo != null && vipInfo.freeSkillticketCount > 0)
        {
            if (GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.SKILLCARD_FREE) <= 0L)
            {
                return true;
            }
            else if (GameGlobal.Instance().privileageInfo.vip_privilege[0] < vipInfo.freeSkillticketCount)
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsAbleVipEnhanceFreeCharacter()
    {
        var vipInfo = DataManager.instance.ExpToVipInfo(GameGlobal.Instance().privileageInfo.vip_exp);

        return false;
    }

    /// <summary>
    /// Builds lowercase hex from each hash byte padded to two digits, so 0x0a becomes "0a". The 16
    /// MD5 bytes always give 32 characters, so the final PadLeft adds nothing.
    /// </summary>
    public static string Md5Sum(byte[] bytes)
    {
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(bytes);

        string result = string.Empty;
        for (int i = 0; i < hash.Length; i++)
        {
            result += System.Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }
        
        return result.PadLeft(32, '0');
    }

    /// <summary>
    /// Convert a hexadecimal string to a byte array
    /// </summary>
    /// <param name="hexString">The hexadecimal string to convert to a byte array</param>
    /// <returns>byte array</returns>
    public static byte[] HexStringToByteArray(string hexString)
    {
        // Expects an even length: each pair of hex digits becomes one byte, so "0aff" gives 10 and
        // 255. With an odd length the last Substring call throws, and non-hex characters make
        // Convert.ToByte throw.
        byte[] arrayBytes = new byte[hexString.Length / 2];
        for (int i = 0; i < hexString.Length; i += 2)
        {
            arrayBytes[i / 2] = System.Convert.ToByte(hexString.Substring(i, 2), 16);
        }

        return arrayBytes;
    }

    /// <summary>
    /// Turns the root 180 degrees about its local Y axis and negates the local z of each object
    /// returned by GetChildAll. Each non-mesh particle system, inactive ones included, then gets
    /// its start rotation shifted.
    /// </summary>
    public static void InvertParticle(GameObject obj)
    {
        obj.transform.localRotation = Quaternion.Euler(
            obj.transform.localRotation.eulerAngles.x,
            obj.transform.localRotation.eulerAngles.y + 180.0f,
            obj.transform.localRotation.eulerAngles.z);

        foreach (GameObject child in obj.GetChildAll())
        {
            child.transform.localPosition = new Vector3(
                child.transform.localPosition.x,
                child.transform.localPosition.y,
                -child.transform.localPosition.z);
        }

        // 파티클의 startRotation에도 반영해줌
        ParticleSystem[] particleSystemList = obj.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem particleSystemSub in particleSystemList)
        {
            // Mesh 렌더 모드인 녀석들은 패스
            ParticleSystemRenderer particleSystemRender = particleSystemSub.gameObject.GetComponent<ParticleSystemRenderer>();
            if (particleSystemRender != null && particleSystemRender.renderMode == ParticleSystemRenderMode.Mesh)
                continue;

            // start_rotation = 0일 경우 아무 변화도 없음. 파티클 이펙트 에디터를 이용해서 넣어주는 경우
            if (particleSystemSub.startRotation != 0.0f)
            {
                // Values outside the narrow band between these two bounds get 3.1415925 added and
                // skip the 3D step. A value inside the band, or a start rotation of 0, falls
                // through to the startRotation3D adjustment below.
                if ((particleSystemSub.startRotation <= 6.2831840f) || (particleSystemSub.startRotation >= 6.2831860f))
                {
                    particleSystemSub.startRotation += 3.1415925f;
                    continue;
                }
            }

            // Negative x and z are moved up by 6.2831855 before y is shifted. The result passes
            // through Quaternion.Euler and back out through eulerAngles, which normalises each
            // component.
            float x = particleSystemSub.startRotation3D.x;
            float z = particleSystemSub.startRotation3D.z;
            // y/w축은 -180~180도까지만 셋팅되므로 0~360초과 인지 체크
            if (x < 0.0f) x += 6.2831855f;
            if (z < 0.0f) z += 6.2831855f;
            particleSystemSub.startRotation3D = Quaternion.Euler(x, particleSystemSub.startRotation3D.y + 3.1415925f, z).eulerAngles;
        }
    }

    /// <summary>
    /// Returns 0 when the class type has no ticket entry, otherwise that entry's gem1_product_ID.
    /// </summary>
    public static int GetVipBenefitSkillCardID(Define.CLASS_TYPE classType)
    {
        if (DataManager.instance._classTicketInfoList.ContainsKey(classType) == false)
            return 0;

        return DataManager.instance._classTicketInfoList[classType].gem1_product_ID;
    }

    //효과 Resoruce Load & Instantiate & destory
    public static void EffectAddAndDestroy(GameObject objParent,string pathChild)
    {
        // Does nothing unless both the parent and the loaded prefab exist. Otherwise it adds the
        // effect as an NGUI child and schedules its destruction after the alive time estimated
        // from the new instance.
        GameObject _prefabChild = ResourceManager.Load<GameObject>(pathChild);
        if(objParent && _prefabChild)
        {
            GameObject _effect = NGUITools.AddChild(objParent, _prefabChild);
            // The alive time is read from the instance rather than the prefab, so it reflects the
            // particle systems as they are under objParent.
            GameGlobal.Instance().DelayCoroutine( util.GetParticleEffectAliveTime(_effect) , () =>{
                GameObject.DestroyObject(_effect);
            });
        }
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here and throws for a name that T does not define.
    /// </summary>
    public static T StringToEnum<T>(string str)
    {
        return (T)System.Enum.Parse(typeof(T), str);
    }

    /// <summary>
    /// Unboxing the parsed enum straight to int works only when T's underlying type is int.
    /// </summary>
    public static int StringToEnumNum<T>(string str)
    {
        return (int)System.Enum.Parse(typeof(T), str);
    }

    /// <summary>
    /// A linear scan over the atlas's sprite list, comparing names exactly.
    /// </summary>
    public static bool ContainsSprite(UIAtlas atlas, string spriteName)
    {
        foreach (UISpriteData sprite in atlas.spriteList)
        {
            if (sprite.name == spriteName)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Treats containStr as a comma-separated list, and an empty or null list matches anything.
    /// Returns true if str contains any non-empty token: "fire,ice" matches "iceball". A list of
    /// only commas, such as ",", has no usable tokens and returns false.
    /// </summary>
    public static bool CheckStringContain(string str, string containStr)
    {
        if (string.IsNullOrEmpty(containStr))
            return true;

        string[] containStrs = containStr.Split(',');
        foreach (string containStrSub in containStrs)
        {
            if (containStrSub != string.Empty &&
                str.Contains(containStrSub))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The inverse filter: returns false if str contains any non-empty comma-separated token, so
    /// "fire,ice" rejects "iceball". An empty or null list rejects nothing.
    /// </summary>
    public static bool CheckStringExclude(string str, string excludeStr)
    {
        if (string.IsNullOrEmpty(excludeStr))
            return true;

        string[] excludeStrs = excludeStr.Split(',');
        foreach (string excludeStrSub in excludeStrs)
        {
            if (excludeStrSub != string.Empty &&
                str.Contains(excludeStrSub))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Deactivates only the direct children of trans; trans itself and deeper descendants keep
    /// their own active flags.
    /// </summary>
    public static void HideChilds(Transform trans)
    {
        for (int i = 0; i < trans.childCount; i++)
            trans.GetChild(i).gameObject.SetActive(false);
    }
    #endregion
}
