// Small working replacement of the iTween tween library (outside code, not here): each tween is an
// iTween component on the object that moves, scales, turns or fades it each frame from its delay
// over its time with its easing, then sends `oncomplete` to `oncompletetarget` (else the object).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo
    }

    public enum LoopType
    {
        none,
        loop
    }

    const int To = 0;
    const int From = 1;
    const int By = 2;

    string property;
    int mode;
    Vector3 amount;
    float time;
    float delay;
    float elapsed;
    EaseType easeType;
    LoopType loopType;
    string oncomplete;
    GameObject oncompleteTarget;
    bool done;
    Vector3[] starts;
    Vector3[] ends;

    /// <summary>
    /// An odd last argument is silently dropped here; iTween's Hash logs an error and returns null
    /// for an odd count.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>
    /// Reads "position" as a Vector3 only; iTween also takes a Transform or separate x, y and z
    /// keys, which fail here.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "position", (Vector3)args["position"], To);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, "position", (Vector3)args["position"], From);
    }

    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, "position", (Vector3)args["amount"], By);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", (Vector3)args["scale"], To);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", (Vector3)args["scale"], From);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotation", (Vector3)args["amount"] * 360, By);
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "alpha", new Vector3(Number(args, "alpha", 0), 0, 0), To);
    }

    public static void FadeFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, "alpha", new Vector3(Number(args, "alpha", 0), 0, 0), From);
    }

    public static void Stop(GameObject target)
    {
        foreach (Component c in target.components.ToArray())
        {
            iTween tween = c as iTween;
            if (tween != null)
            {
                tween.done = true;
                Destroy(tween);
            }
        }
    }

    static float Number(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    /// <summary>
    /// Reads only time, delay, easetype, looptype, oncomplete and oncompletetarget; keys such as
    /// speed or islocal, which iTween honours, have no effect here.
    /// </summary>
    static void Launch(GameObject target, Hashtable args, string property, Vector3 amount, int mode)
    {
        iTween tween = (iTween)target.AddComponent(typeof(iTween));
        tween.property = property;
        tween.mode = mode;
        tween.amount = amount;
        tween.time = Number(args, "time", 1);
        tween.delay = Number(args, "delay", 0);
        tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        tween.loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        if (mode == From)
        {
            tween.Begin();
            Vector3[] original = tween.starts;
            tween.starts = tween.ends;
            tween.ends = original;
            tween.Write(tween.starts);
        }
    }

    void Begin()
    {
        starts = Read();
        ends = new Vector3[starts.Length];
        for (int i = 0; i < starts.Length; i++)
            ends[i] = mode == By ? starts[i] + amount : amount;
    }

    List<Renderer> Renderers(GameObject go, List<Renderer> list)
    {
        if (go.renderer != null)
            list.Add(go.renderer);
        foreach (Transform child in go.transform.children)
            Renderers(child.gameObject, list);
        return list;
    }

    Vector3[] Read()
    {
        if (property == "position")
            return new Vector3[] { transform.position };
        if (property == "scale")
            return new Vector3[] { transform.localScale };
        if (property == "rotation")
            return new Vector3[] { transform.eulerAngles };
        return Renderers(gameObject, new List<Renderer>()).ConvertAll(r => new Vector3(r.materials[0].color.a, 0, 0)).ToArray();
    }

    void Write(Vector3[] values)
    {
        if (property == "position")
            transform.position = values[0];
        else if (property == "scale")
            transform.localScale = values[0];
        else if (property == "rotation")
            transform.eulerAngles = values[0];
        else
        {
            List<Renderer> renderers = Renderers(gameObject, new List<Renderer>());
            for (int i = 0; i < renderers.Count && i < values.Length; i++)
                renderers[i].materials[0].color.a = values[i].x;
        }
    }

    float Ease(float t)
    {
        if (t <= 0 || t >= 1 || easeType == EaseType.linear)
            return t;
        if (easeType == EaseType.easeInExpo)
            return (float)Math.Pow(2, 10 * (t - 1));
        if (easeType == EaseType.easeOutExpo)
            return 1 - (float)Math.Pow(2, -10 * t);
        if (t < 0.5f)
            return (float)Math.Pow(2, 20 * t - 10) / 2;
        return (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
    }

    void Update()
    {
        if (done)
            return;
        elapsed += Time.deltaTime;
        if (elapsed < delay)
            return;
        if (starts == null)
            Begin();
        float t = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
        float e = Ease(t);
        Vector3[] values = new Vector3[starts.Length];
        for (int i = 0; i < values.Length; i++)
            values[i] = starts[i] + (ends[i] - starts[i]) * e;
        Write(values);
        if (t < 1)
            return;
        if (loopType == LoopType.loop)
        {
            elapsed = delay;
            if (mode != From)
                starts = null;
            return;
        }
        done = true;
        Destroy(this);
        if (oncomplete != null)
            oncompleteTarget.SendMessage(oncomplete);
    }
}
