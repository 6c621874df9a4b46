using System;
using UnityEngine;

/// <summary>
/// One action button of a model; ToString gives the action's name, logged as the analytics action.
/// </summary>
public class ActionButton
{
    public string Text;
    public GUIStyle Style;
    public Action onAction;
    private string m_name;

    public ActionButton(string name, string text, GUIStyle style, Action action)
    {
        m_name = name;
        Text = text;
        Style = style;
        onAction = action;
    }

    public override string ToString()
    {
        return m_name;
    }
}
