// The helpers scene: one object for each helper component, and the viewer's part that
// the scene using the helpers gives: a controller, a video player and a mouse action, each a log line.
using QuaveRia.UnityHelper;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only StopCurrentBehavior is overridden; the rest of ARViewerControllerBase behaves as the base
/// class defines it.
/// </summary>
public class ViewerController : ARViewerControllerBase
{
    public override void StopCurrentBehavior() { Debug.Log("viewer: stop current behaviour"); }
}

public class ViewerVideoPlayer : IVideoPlayer
{
    public override void TryPlayVideo(string name) { Debug.Log("viewer: play video " + name); }
}

/// <summary>
/// Put on the MouseAction object below and set as the m_action of that object's
/// OnMouseExecuteAction.
/// </summary>
public class ViewerMouseAction : MouseExecutionScript
{
    public override void OnMouseExecution() { Debug.Log("viewer: mouse action"); }
}

public static partial class Scenes
{
    // A clickable object with a box collider at (x, y, 6), in front of the camera.
    static GameObject At(string name, float x, float y, params System.Type[] components)
    {
        // Obj is called with no parent, so the object stays inactive in the load list until Load
        // activates it.
        var go = Obj(name, components);
        go.transform.position = new Vector3(x, y, 6);
        // Box<Transform> is used only to add the collider and its returned Transform is ignored;
        // the 0.5 cube is centred on the object, so a click at the object's screen point hits it.
        Box<Transform>(go, Vector3.zero, Vector3.one * 0.5f);
        return go;
    }

    /// <summary>
    /// Reuses an existing Animator or adds one, plays the state, then returns the T on the same
    /// object. GetComponent gives null if the object has no T.
    /// </summary>
    static T Idle<T>(GameObject go, string state) where T : Component
    {
        (go.GetComponent<Animator>() ?? go.AddComponent<Animator>()).Play(state);
        return go.GetComponent<T>();
    }

    public static void Helpers()
    {
        Camera();
        var popup = Obj("Popup", typeof(PopupHandler));
        var handler = popup.GetComponent<PopupHandler>();
        // The panel and its texts are children, so Obj activates them at once, but they stay
        // hidden in the hierarchy while Popup waits for Load.
        handler.m_popup = Obj("PopupPanel", popup.transform);
        handler.m_title = Obj("Title", handler.m_popup.transform, typeof(Text)).GetComponent<Text>();
        handler.m_text = Obj("Body", handler.m_popup.transform, typeof(Text)).GetComponent<Text>();
        handler.m_closeButtonText = Obj("CloseText", Obj("CloseButton", handler.m_popup.transform).transform, typeof(Text)).GetComponent<Text>();
        // Both viewer components sit on one GameObject.
        var viewer = Obj("Viewer", typeof(ViewerController), typeof(ViewerVideoPlayer));
        Obj("HotspotManager", typeof(HotspotManager));

        // Placed at z 20, further from the camera than the objects that At puts at z 6.
        var dino = Idle<AutoAnimateBehavior>(Obj("Dino", typeof(Animator), typeof(AutoAnimateBehavior)), "idle").gameObject;
        dino.transform.position = new Vector3(0, 0, 20);
        Box<Transform>(dino, Vector3.zero, Vector3.one * 0.5f);

        var calc = Idle<Calculator>(At("Calculator", -4, 1.5f, typeof(Calculator)), "idle");
        calc.m_calculator = Obj("CalculatorModel", calc.transform, typeof(Animator));
        calc.m_calculator.GetComponent<Animator>().Play("idle");
        Obj("SubCalculator", calc.m_calculator.transform, typeof(SubCalculator));
        calc.m_hostpots = Obj("Hotspots", calc.transform);
        calc.m_tapToStart = Obj("TapToStart", calc.transform);
        calc.m_numbers = Obj("Numbers", calc.transform, typeof(Animator), typeof(MeshRenderer));
        // The numbers renderer and m_xRayMaterial refer to one Material instance, so a change to
        // either shows on both.
        calc.m_xRayMaterial = new Material();
        calc.m_numbers.GetComponent<MeshRenderer>().sharedMaterial = calc.m_xRayMaterial;
        // The curve rises from 0 at time 0 to 1 at time 2, then falls back to 0 at time 4.
        calc.numbersAnimCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 1), new Keyframe(4, 0));
        Idle<CalculatorLight>(At("CalculatorLight", -2.5f, 1.5f, typeof(CalculatorLight)), "Idle");

        var spawned = Obj("Spawned");
        // The spawned object is passed to Load at the end, so it starts inactive.
        Obj("Spawner", typeof(DelayedSpawnBehavior)).GetComponent<DelayedSpawnBehavior>().objects = new[] { spawned };
        Obj("HotSpotImage", typeof(RawImage), typeof(HotSpotImageBinder));
        var link = Obj("HotSpotLink", typeof(HotSpotLink)).GetComponent<HotSpotLink>();
        // The event is created before the HotSpotTextBinder's Bind is added as its listener.
        link.onDataChanged = new HotSpotLink.DataEvent();
        link.onDataChanged.AddListener(Obj("HotSpotText", typeof(Text), typeof(HotSpotTextBinder)).GetComponent<HotSpotTextBinder>().Bind);

        Obj("Directional light", typeof(Light));
        // LightCorrection starts rotated 30 degrees about the y axis.
        Obj("LightCorrection", typeof(LightCorrection)).transform.rotation = Quaternion.Euler(0, 30, 0);
        Obj("SpotLight", typeof(Light), typeof(LightMenagment));

        var anim = Idle<OnMouseDownAnimation>(At("MouseAnim", -1, 1.5f, typeof(OnMouseDownAnimation)), "idle");
        anim.m_startAnimationTrigger = "start";
        anim.m_stopAnimationTrigger = "stop";
        anim.m_idleNameInAnimator = "idle";
        // Looks up the MouseAction object it just created by name and wires its own
        // ViewerMouseAction in as the action.
        At("MouseAction", 0.5f, 1.5f, typeof(ViewerMouseAction), typeof(OnMouseExecuteAction)).GetComponent<OnMouseExecuteAction>().m_action = Player.FindAny("MouseAction").GetComponent<ViewerMouseAction>();

        var palmyr = Idle<PalmyrTouchToStart>(At("Palmyr", 2, 1.5f, typeof(PalmyrTouchToStart)), "Empty Start");
        palmyr.material = new Material();
        // The Mesh renderer shares palmyr.material, so changing one changes the other.
        Obj("Mesh", Obj("Model", palmyr.transform).transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = palmyr.material;
        // The fade curve goes from 1 at time 0 to 0 at time 1.
        palmyr.fadeCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        palmyr.text = Obj("PalmyrText");

        var hotspot = At("Hotspot", 3.5f, 1.5f, typeof(QuaveRiaHotSpotBehaviour), typeof(TestHsAction)).GetComponent<QuaveRiaHotSpotBehaviour>();
        hotspot.m_title = "Hotspot title";
        hotspot.m_text = "Hotspot text";

        Obj("MainCanvas").tag = "MainCanvas";
        var quaveria = Obj("QuaveRiaObject", typeof(QuaveRiaGameObject));
        var canvas = Obj("ObjectCanvas", quaveria.transform, typeof(Canvas));
        Obj("Label1", canvas.transform);
        // Obj activates a child as soon as it is made, so Label2 has to be switched off
        // afterwards.
        Obj("Label2", canvas.transform).SetActive(false);
        Obj("placeholder", quaveria.transform, typeof(MeshRenderer));
        quaveria.GetComponent<QuaveRiaGameObject>().m_canvas = new[] { canvas.GetComponent<Canvas>() };

        Idle<TapToReplay>(At("Replay", -4, -1.5f, typeof(TapToReplay)), "Replay").m_AnimationName = "Replay";
        var painting = Obj("Painting", typeof(PaintingBehavior));
        At("Toggle", -2.5f, -1.5f, typeof(ToggleVisibiltyBehavior)).GetComponent<ToggleVisibiltyBehavior>().m_Objects = new[] { painting };
        var shown = Obj("Shown");
        // ToggleSelf toggles Shown and, because hideSelf is set, can also hide itself.
        var toggleSelf = At("ToggleSelf", -1, -1.5f, typeof(ToggleVisibiltyBehavior)).GetComponent<ToggleVisibiltyBehavior>();
        toggleSelf.m_Objects = new[] { shown };
        toggleSelf.hideSelf = true;

        var triggers = Obj("TriggerHandler", typeof(TriggerHandler)).GetComponent<TriggerHandler>();
        triggers.text_1 = Obj("text_1");
        triggers.text_2 = Obj("text_2");
        // The trigger objects have only a name and the box collider that At adds.
        At("trigger_1", 0.5f, -1.5f);
        At("trigger_2", 2, -1.5f);

        var location = Obj("FollowedLocation");
        location.transform.position = new Vector3(1, 1, 6);
        // The follower tracks FollowedLocation at (1, 1, 6).
        Obj("Follower", typeof(RectTransform), typeof(UIHotspotFollower)).GetComponent<UIHotspotFollower>().m_location = location;
        Obj("TapEffect", typeof(TapEffectController));
        Obj("DelayedAnimator", typeof(DelayedAnimator)).GetComponent<DelayedAnimator>().m_delay = 2;
        Obj("ActionBehavior", typeof(BasicActionBehavior));
        // These five objects stay inactive after every other root object is activated.
        Load(spawned, painting, shown, triggers.text_1, triggers.text_2);
    }
}
