// Stand-in for the iTween animation library: ValueTo, ScaleTo and MoveTo really move their values over
// game time (on the stand-in tween engine), with delay, ease and onupdate, which calls the named method
// on the object as iTween does; a scale or move, once it starts, ends the one of its kind still running
// on the object; Stop ends an object's iTweens.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeOutBack, easeOutBounce }

    // Marks the tweens that iTween started, with their kind ("value", "scale", "move").
    sealed class Kind { public GameObject target; public string type; }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return h;
    }

    static object Arg(Hashtable h, string key) => h.Keys.Cast<string>().Where(k => k.ToLowerInvariant() == key).Select(k => h[k]).FirstOrDefault();
    static float Num(Hashtable h, string key, float def) => Arg(h, key) is object v ? System.Convert.ToSingle(v) : def;

    static void Start(GameObject go, string type, Hashtable args, Tweener t)
    {
        var ease = Arg(args, "easetype") as EaseType?;
        t.target = new Kind { target = go, type = type };
        t.delay = Num(args, "delay", 0);
        t.ease = ease == EaseType.linear ? Ease.Linear : ease == EaseType.easeOutBack ? Ease.OutBack : ease == EaseType.easeOutBounce ? Ease.OutBounce : Ease.OutExpo;
        if (type != "value") t.begin += () => { foreach (var o in Of(go, type).Where(o => o != t && o.started)) o.killed = true; };
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        float from = Num(args, "from", 0), to = Num(args, "to", 0);
        var method = Arg(args, "onupdate") as string;
        float value = from;
        var t = DOTween.To(() => value, v => { value = v; if (method != null && target) target.SendMessage(method, v); }, to, Num(args, "time", 1));
        Start(target, "value", args, t);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var tr = target.transform;
        Start(target, "scale", args, DOTween.To(() => tr.localScale, v => { if (tr) tr.localScale = v; }, (Vector3)Arg(args, "scale"), Num(args, "time", 1)));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tr = target.transform;
        bool local = Arg(args, "islocal") is bool b && b;
        var t = local ? DOTween.To(() => tr.localPosition, v => { if (tr) tr.localPosition = v; }, (Vector3)Arg(args, "position"), Num(args, "time", 1))
                      : DOTween.To(() => tr.position, v => { if (tr) tr.position = v; }, (Vector3)Arg(args, "position"), Num(args, "time", 1));
        Start(target, "move", args, t);
    }

    public static void Stop(GameObject target) => Stop(target, null);
    public static void Stop(GameObject target, string type)
    {
        foreach (var t in Of(target, type)) t.killed = true;
    }

    static IEnumerable<Tween> Of(GameObject target, string type) =>
        DOTween.tweens.Where(t => t.target is Kind k && k.target == target && (type == null || k.type == type));

    internal static bool Gone(object target) => target is Kind k && !k.target;
}
