// Stand-in for the iTween library's MoveTo along a path, which can't be had here. Only what the
// game's scripts, the example and the tests call; not iTween's code. Easing and orienting are ignored.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none, loop, pingPong }

    public bool isRunning = true;
    Hashtable args;
    float elapsed;

    /// <summary>Keys and values in turn; keys are read whatever their case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Moves along "path" at "speed" after "delay", per "looptype", in local space when "islocal".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    public static void Pause(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>())
            tween.isRunning = false;
    }

    public static void Resume(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>())
            tween.isRunning = true;
    }

    /// <summary>An editor gizmo: nothing is drawn here.</summary>
    public static void DrawPath(Transform[] path)
    {
    }

    void Update()
    {
        if (!isRunning)
            return;
        elapsed += Time.deltaTime;
        bool isLocal = args["islocal"] is true;
        var points = ((Transform[])args["path"]).Select(p => isLocal ? p.localPosition : p.position).ToArray();
        float length = 0f;
        for (int i = 1; i < points.Length; i++)
            length += Vector3.Distance(points[i - 1], points[i]);

        float distance = (elapsed - Number("delay")) * Number("speed");
        if (distance < 0f)
            return;
        var loopType = args["looptype"] is LoopType type ? type : LoopType.none;
        bool isEnd = LoopType.none == loopType && distance >= length;
        if (LoopType.loop == loopType)
            distance %= length;
        else if (LoopType.pingPong == loopType)
            distance = length - Math.Abs(distance % (2f * length) - length);

        var at = points[points.Length - 1];
        for (int i = 1; i < points.Length; i++)
        {
            float segment = Vector3.Distance(points[i - 1], points[i]);
            if (distance <= segment)
            {
                at = Vector3.Lerp(points[i - 1], points[i], distance / segment);
                break;
            }
            distance -= segment;
        }
        if (isLocal)
            transform.localPosition = at;
        else
            transform.position = at;

        if (isEnd)
        {
            isRunning = false;
            Destroy(this);
            (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage((string)args["oncomplete"]);
        }
    }

    float Number(string key) => null == args[key] ? 0f : Convert.ToSingle(args[key]);
}
