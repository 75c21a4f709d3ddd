// Stand-in for iTween, the tweening library (outside code that no registry serves), written from
// its callers: ScaleTo and ValueTo, run on the frame calls as a component on the target.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a tween as a component added to the target. Keys match in any case, and a missing time or
/// delay counts as one second or zero.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutElastic }

    Hashtable args;
    float mf_elapsed;

    /// <summary>Keys match in any case.</summary>
    public static Hashtable Hash(params object[] _args)
    {
        Hashtable _table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < _args.Length; i += 2)
        {
            _table[_args[i]] = _args[i + 1];
        }
        return _table;
    }

    public static void ScaleTo(GameObject _target, Hashtable _args)
    {
        _args["from"] = _target.transform.localScale;
        _args["to"] = _args["scale"];
        ValueTo(_target, _args);
    }

    public static void ValueTo(GameObject _target, Hashtable _args)
    {
        _target.AddComponent<iTween>().args = _args;
    }

    void Update()
    {
        mf_elapsed += Time.deltaTime;
        float _delay = Convert.ToSingle(args["delay"] ?? 0f);
        if (mf_elapsed < _delay)
        {
            return;
        }
        float _t = Math.Min(1, (mf_elapsed - _delay) / Convert.ToSingle(args["time"] ?? 1f));
        float _e = _t;
        // With no easetype this stub moves linearly, unlike iTween, whose default ease is
        // easeOutExpo.
        if (args["easetype"] is EaseType.easeOutElastic && _t < 1)
        {
            _e = (float)(Math.Pow(2, -10 * _t) * Math.Sin((_t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
        }
        object _value = Lerp(args["from"], args["to"], _e);
        if (args.ContainsKey("scale"))
        {
            transform.localScale = (Vector3)_value;
        }
        else
        {
            Send("onupdate", "onupdatetarget", _value);
        }
        if (_t >= 1)
        {
            enabled = false;
            Send("oncomplete", "oncompletetarget", null);
        }
    }

    static object Lerp(object _from, object _to, float _e)
    {
        if (!(_from is Vector2 || _from is Vector3))
        {
            float _a = Convert.ToSingle(_from);
            return _a + (Convert.ToSingle(_to) - _a) * _e;
        }
        Vector3 _f = _from is Vector2 _f2 ? _f2 : (Vector3)_from;
        Vector3 _g = _to is Vector2 _g2 ? _g2 : (Vector3)_to;
        Vector3 _r = new Vector3(_f.x + (_g.x - _f.x) * _e, _f.y + (_g.y - _f.y) * _e, _f.z + (_g.z - _f.z) * _e);
        return _from is Vector2 ? (object)(Vector2)_r : _r;
    }

    void Send(string _method, string _target, object _value)
    {
        if (args[_method] is string _name)
        {
            ((args[_target] as GameObject) ?? gameObject).SendMessage(_name, _value);
        }
    }
}
