using UnityEngine;

/// <summary>
/// A model's one animated action; as an IDinoActionScript it offers one button that starts the
/// action, or stops it while it plays.
/// </summary>
public interface IActionScript : IDinoActionScript
{
    bool IsPlaying();
    void StartAcion();
    void StopAcion();
    Sprite GetButtonTexture();

    ActionButton[] IDinoActionScript.getButtons()
    {
        var style = new GUIStyle("ActionButton");
        style.normal.background = GetButtonTexture().texture;
        return new[] { new ActionButton("Animate", string.Empty, style, () =>
        {
            if (IsPlaying())
            {
                StopAcion();
            }
            else
            {
                StartAcion();
            }
        }) };
    }
}
