// Small working replacement of the GoKit tween calls the game makes: a float property or a position
// path tweened over game time, with an ease type and a completion callback. EngineHost advances it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only four ease types exist in this stub; GoKit's GoEaseType has many more, such as the sine,
/// cubic and bounce families.
/// </summary>
public enum GoEaseType { Linear, QuadIn, QuadOut, QuadInOut }
public enum GoTweenState { Running, Complete, Destroyed }

public abstract class AbstractGoTween
{
    public GoTweenState state { get; protected set; }
    public float duration { get; protected set; }
    public float totalElapsedTime { get; protected set; }

    /// <summary>Advances by dt seconds; true once it has finished.</summary>
    internal abstract bool Tick(float dt);
    public void destroy() { state = GoTweenState.Destroyed; Go.removeTween(this); }
}

public class GoSpline
{
    readonly Vector3[] m_nodes;
    public GoSpline(Vector3[] nodes) { m_nodes = nodes; }

    /// <summary>A point along the path of straight segments, t from 0 to 1.</summary>
    public Vector3 getPointOnPath(float t)
    {
        if (m_nodes.Length == 0) return Vector3.zero;
        if (m_nodes.Length == 1 || t <= 0) return m_nodes[0];
        if (t >= 1) return m_nodes[m_nodes.Length - 1];
        float f = t * (m_nodes.Length - 1);
        int i = (int)f;
        return Vector3.Lerp(m_nodes[i], m_nodes[i + 1], f - i);
    }
}

public class GoTweenConfig
{
    internal GoEaseType m_ease;
    internal string m_prop;
    internal float m_end;
    internal bool m_relative;
    internal GoSpline m_path;
    internal Action<AbstractGoTween> m_onComplete;

    public GoTweenConfig setEaseType(GoEaseType ease) { m_ease = ease; return this; }
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        m_prop = propertyName; m_end = endValue; m_relative = isRelative; return this;
    }
    public GoTweenConfig positionPath(GoSpline path) { m_path = path; return this; }
    public GoTweenConfig onComplete(Action<AbstractGoTween> action) { m_onComplete = action; return this; }
}

public class GoTween : AbstractGoTween
{
    readonly object m_target;
    readonly GoTweenConfig m_config;
    readonly MemberInfo m_member;
    float m_start;

    public GoTween(object target, float duration, GoTweenConfig config)
    {
        m_target = target;
        this.duration = duration;
        m_config = config;
        if (config.m_prop != null)
        {
            Type t = target.GetType();
            m_member = (MemberInfo)t.GetProperty(config.m_prop) ?? t.GetField(config.m_prop);
            m_start = Convert.ToSingle(Get());
            if (config.m_relative) config.m_end += m_start;
        }
    }

    object Get() { return m_member is PropertyInfo ? ((PropertyInfo)m_member).GetValue(m_target) : ((FieldInfo)m_member).GetValue(m_target); }
    void Set(float v)
    {
        if (m_member is PropertyInfo) ((PropertyInfo)m_member).SetValue(m_target, v);
        else ((FieldInfo)m_member).SetValue(m_target, v);
    }

    void Apply(float t)
    {
        float e = Ease(t);
        if (m_member != null) Set(m_start + (m_config.m_end - m_start) * e);
        if (m_config.m_path != null && m_target is Transform) ((Transform)m_target).localPosition = m_config.m_path.getPointOnPath(e);
    }

    float Ease(float t)
    {
        switch (m_config.m_ease)
        {
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadOut: return t * (2 - t);
            case GoEaseType.QuadInOut: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
            default: return t;
        }
    }

    internal override bool Tick(float dt)
    {
        if (state != GoTweenState.Running) return true;
        totalElapsedTime += dt;
        if (totalElapsedTime >= duration) { complete(); return true; }
        Apply(totalElapsedTime / duration);
        return false;
    }

    /// <summary>Jumps to the end and calls onComplete once.</summary>
    public void complete()
    {
        if (state == GoTweenState.Complete || state == GoTweenState.Destroyed) return;
        Apply(1f);
        state = GoTweenState.Complete;
        Go.removeTween(this);
        if (m_config.m_onComplete != null) m_config.m_onComplete(this);
    }
}

public static class Go
{
    static readonly List<AbstractGoTween> s_tweens = new List<AbstractGoTween>();

    public static void addTween(AbstractGoTween tween) { if (!s_tweens.Contains(tween)) s_tweens.Add(tween); }
    public static bool removeTween(AbstractGoTween tween) { return s_tweens.Remove(tween); }

    /// <summary>Called by the engine once a frame.</summary>
    public static void Update(float dt)
    {
        foreach (AbstractGoTween t in s_tweens.ToArray())
            if (t.Tick(dt)) s_tweens.Remove(t);
    }
}
