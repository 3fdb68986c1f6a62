/*
 * Attribute holding a display label plus save/load-button, enable and visible flags; the
 * constructor sets only the label and the button flag.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.All)]
public class EditorName : PropertyAttribute
{
    /// <summary>
    /// cn name
    /// </summary>
    public string cnName = string.Empty;
    public bool showSaveLoadBtn = false;
    public bool enable = true;
    public bool visible = true;

    public EditorName(string name, bool showSaveLoadBtn = false)
    {
        cnName = name;
        this.showSaveLoadBtn = showSaveLoadBtn;
    }
}
