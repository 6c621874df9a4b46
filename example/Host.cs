// The host's part: loads a scene and turns typed commands into the device's input, one frame at a
// time (the commands are those of the README; coordinates in pixels, origin bottom-left).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Tango;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// The point of a touch started by press and moved by drag. While it is set, any frame with no
    /// explicit phase repeats it as Stationary, so the finger stays down through wait, frame and
    /// click.
    /// </summary>
    Vector2? m_held;

    public Host(string scene)
    {
        // Clears the shared state, so a new Host starts with no permission callback and no open
        // hotspot. With no answers set, every permission request is answered GRANTED.
        Player.Reset();
        AndroidRuntimePermissions.s_permissionRequestCallback = null;
        AndroidRuntimePermissions.s_answers.Clear();
        InfoBehaviorHelper.m_currentHotSpot = null;
        // Any name other than "helpers" builds the dino scene.
        if (scene == "helpers") Scenes.Helpers(); else Scenes.Dino();
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same under any locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    void Frame(TouchPhase? phase = null, Vector2 at = default(Vector2), Vector2 delta = default(Vector2),
        bool down = false, bool up = false, KeyCode key = KeyCode.None)
    {
        Touch[] touches = new Touch[0];
        if (phase == null && m_held != null) { phase = TouchPhase.Stationary; at = m_held.Value; }
        // A frame carries either no touch or exactly one; `at` is also passed as the mouse
        // position.
        if (phase != null) touches = new[] { new Touch { position = at, deltaPosition = delta, phase = phase.Value } };
        Player.SetInput(touches, at, down, false, up, key);
        Player.Frame();
    }

    public void Run(string line)
    {
        string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        // Only tap, press, drag and click read a[1] and a[2] as x and y.
        Vector2 p = "tap press drag click".Contains(a[0]) ? new Vector2(F(a[1]), F(a[2])) : Vector2.zero;
        switch (a[0])
        {
            // A tap is two frames: Began, then Ended, at the same point.
            case "tap": Frame(TouchPhase.Began, p); Frame(TouchPhase.Ended, p); break;
            case "press": Frame(TouchPhase.Began, p); m_held = p; break;
            // The delta is the new point minus the held one. For example, press 100 200 then drag
            // 130 200 gives a delta of (30, 0).
            case "drag": Frame(TouchPhase.Moved, p, p - m_held.Value); m_held = p; break;
            // m_held is cleared, so later frames send no touch; the Ended frame uses the last held
            // point.
            case "release": Vector2 h = m_held.Value; m_held = null; Frame(TouchPhase.Ended, h); break;
            // Mouse down on one frame and up on the next. If a touch is held, both frames carry it
            // as Stationary at the held point, and that point replaces p.
            case "click": Frame(null, p, down: true); Frame(null, p, up: true); break;
            case "key": Frame(key: (KeyCode)Enum.Parse(typeof(KeyCode), a[1])); break;
            case "frame": Frame(); break;
            // Runs 30 frames per second given: wait 2 runs 60 frames, while wait 0.01 rounds to 0
            // and runs none.
            case "wait": for (int i = Mathf.RoundToInt(F(a[1]) * 30); i > 0; i--) Frame(); break;
            case "gui": foreach (GuiEntry e in Player.Drawn) Console.WriteLine(e); break;
            case "show": Show(string.Join(" ", a.Skip(1))); break;
            case "send": Send(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); break;
            case "camera":
                Transform cam = Camera.main.transform;
                cam.position = new Vector3(F(a[1]), F(a[2]), F(a[3]));
                // The command form is camera x y z yaw pitch. With fewer than six tokens the
                // rotation is left as it is.
                cam.rotation = a.Length > 5 ? Quaternion.Euler(F(a[5]), F(a[4]), 0) : cam.rotation;
                break;
            case "depth": UnityEngine.Object.FindObjectOfType<TangoApplication>().m_depthDelivers = a[1] == "on"; break;
            case "answer":
                // The answer is stored for that permission and RequestPermission returns it
                // instead of GRANTED.
                AndroidRuntimePermissions.s_answers[(AndroidRuntimePermissions.AndroidPermissionId)Enum.Parse(typeof(AndroidRuntimePermissions.AndroidPermissionId), a[1])]
                    = (AndroidRuntimePermissions.AndroidPermissionResultId)Enum.Parse(typeof(AndroidRuntimePermissions.AndroidPermissionResultId), a[2]);
                break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    static void Show(string name)
    {
        GameObject go = Player.FindAny(name);
        if (go == null) { Console.WriteLine(name + ": not in the scene"); return; }
        Transform t = go.transform;
        Camera cam = Camera.main;
        Console.WriteLine("{0}: active {1}, position {2}, rotation {3}, scale {4}, screen {5}", name, go.activeInHierarchy,
            t.position, t.eulerAngles, t.localScale, cam == null ? "-" : cam.WorldToScreenPoint(t.position).ToString());
        // Walks the object and its children, including inactive ones.
        foreach (Component c in go.GetComponentsInChildren<Component>(true))
        {
            string s = c is Animator ? string.Format("state {0}, time {1:F2}, triggers [{2}], enabled {3}", Animator.NameOf(((Animator)c).GetCurrentAnimatorStateInfo(0).shortNameHash),
                    ((Animator)c).GetCurrentAnimatorStateInfo(0).normalizedTime, string.Join(",", ((Animator)c).triggers), ((Animator)c).enabled)
                : c is Text ? "\"" + ((Text)c).text + "\""
                : c is RawImage ? "texture " + (((RawImage)c).texture == null ? "none" : ((RawImage)c).texture.width + "x" + ((RawImage)c).texture.height)
                : c is Image ? "fill " + ((Image)c).fillAmount.ToString("F2", CultureInfo.InvariantCulture)
                : c is Light ? "culling mask " + ((Light)c).cullingMask
                : c is Renderer ? "enabled " + ((Renderer)c).enabled + (((Renderer)c).sharedMaterial == null ? "" : ", colour " + ((Renderer)c).sharedMaterial.color + ", emission " + ((Renderer)c).sharedMaterial.GetColor("_EmissionColor"))
                : null;
            // Transforms are skipped. Other components print their details, or their enabled flag
            // for Behaviours. Components on children are prefixed with the child's name.
            if (s != null || !(c is Transform)) Console.WriteLine("  {0}{1}: {2}", c.gameObject == go ? "" : c.name + "/", c.GetType().Name, s ?? (c is Behaviour ? "enabled " + ((Behaviour)c).enabled : ""));
        }
    }

    // As an animation event, a uGUI button or the host app would: the text becomes the parameter.
    static void Send(string name, string method, string text)
    {
        GameObject go = Player.FindAny(name);
        if (go == null) { Console.WriteLine(name + ": not in the scene"); return; }
        // The parameter type comes from the first MonoBehaviour on the object itself (not its
        // children) that has a one-parameter method of that name, public or not.
        Type type = go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == go)
            .Select(c => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(m => m != null && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
        // With no text or no such method the raw text is sent. A GameObject parameter is looked up
        // by name; other types are converted, so "2.5" becomes 2.5f for a float.
        object value = text == null || type == null ? text
            : type == typeof(GameObject) ? Player.FindAny(text)
            : type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        go.SendMessage(method, value);
    }
}
