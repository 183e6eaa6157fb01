// Stands in for iTween (global class): MoveTo, RotateFrom, ScaleFrom, ScaleTo with a time or an args Hashtable
// (keys scale, time, delay, easetype in any case). Runs over frames on the DOTween stand-in's runner.
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class iTween
{
    /// <summary>
    /// Only two of iTween's ease types; any other name given as the easetype string makes
    /// Enum.Parse throw here.
    /// </summary>
    public enum EaseType { easeOutExpo, easeOutSine }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Transform t = target.transform;
        Run(new Tweener(t, "position", () => t.position, v => t.position = v, position, time), 0, EaseType.easeOutExpo);
    }

    public static void RotateFrom(GameObject target, Vector3 rotation, float time)
    {
        Transform t = target.transform;
        Run(new Tweener(t, "rotation", () => t.eulerAngles, v => t.eulerAngles = v, rotation, time) { angles = true, isFrom = true }, 0, EaseType.easeOutExpo);
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
        => Run(Scale(target, scale, time), 0, EaseType.easeOutExpo).isFrom = true;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
        => Run(Scale(target, scale, time), 0, EaseType.easeOutExpo);

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Func<string, object> arg = key => { foreach (DictionaryEntry e in args) if (string.Equals((string)e.Key, key, StringComparison.OrdinalIgnoreCase)) return e.Value; return null; };
        object time = arg("time"), delay = arg("delay"), ease = arg("easetype");
        Run(Scale(target, (Vector3)arg("scale"), time == null ? 1 : Convert.ToSingle(time)), delay == null ? 0 : Convert.ToSingle(delay),
            ease is string s ? (EaseType)Enum.Parse(typeof(EaseType), s) : ease is EaseType e ? e : EaseType.easeOutExpo);
    }

    static Tweener Scale(GameObject target, Vector3 scale, float time)
    {
        Transform t = target.transform;
        return new Tweener(t, "scale", () => t.localScale, v => t.localScale = v, scale, time);
    }

    static Tweener Run(Tweener tw, float delay, EaseType ease)
    {
        tw.delay = delay;
        tw.ease = ease == EaseType.easeOutSine ? (Func<float, float>)(x => (float)Math.Sin(x * Math.PI / 2)) : x => 1 - (float)Math.Pow(2, -10 * x);
        return tw;
    }
}
