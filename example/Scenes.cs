// The example's scenes, built from the project's components as a scene load would: each object
// inactive while its components are added and their fields set, then activated; prefabs are
// assets; the art is blank placeholders.
using System;
using System.Collections.Generic;
using Tango;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Root objects in creation order, waiting for Load.
    /// </summary>
    static readonly List<GameObject> s_load = new List<GameObject>();

    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        // SetParent with false keeps the child's local position at its defaults.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        // Roots wait in s_load for their fields to be set. Children are activated at once but stay
        // hidden until their root is activated.
        if (parent == null) s_load.Add(go);
        else go.SetActive(true);
        return go;
    }

    static GameObject Obj(string name, params Type[] components) { return Obj(name, null, components); }

    static GameObject Prefab(GameObject go)
    {
        // Taken off the load list, so Load never activates it. It is then marked as an asset and
        // left active.
        s_load.Remove(go);
        Player.MarkAsset(go);
        go.SetActive(true);
        return go;
    }

    static T Box<T>(GameObject go, Vector3 center, Vector3 size) where T : Component
    {
        // Reuses an existing BoxCollider, so a second call only resizes it.
        var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return go.GetComponent<T>();
    }

    static Texture2D Blank(int w, int h) { return new Texture2D(w, h); }
    /// <summary>
    /// A 60 x 60 blank sprite with its pivot at the bottom-left corner.
    /// </summary>
    static Sprite Sprite(string name) { var s = UnityEngine.Sprite.Create(Blank(60, 60), new Rect(0, 0, 60, 60), Vector2.zero); s.name = name; return s; }

    // Activates the loaded objects in order, except those the scene keeps inactive.
    static void Load(params GameObject[] inactive)
    {
        // Activates objects in creation order, comparing them to the inactive list by reference.
        foreach (GameObject go in s_load)
            if (Array.IndexOf(inactive, go) < 0) go.SetActive(true);
        // Cleared, so the next scene starts with an empty list.
        s_load.Clear();
    }

    static void Camera()
    {
        Obj("Main Camera", typeof(Camera)).tag = "MainCamera";
        Obj("EventSystem", typeof(EventSystem));
    }

    public static void Dino()
    {
        Camera();
        var tango = Obj("Tango", typeof(TangoApplication), typeof(TangoPointCloud));
        // The room is a floor plane at y -1.3 facing up and a wall plane at z 3 facing back along
        // -z.
        tango.GetComponent<TangoPointCloud>().m_room.Add(new Plane(Vector3.up, new Vector3(0, -1.3f, 0)));
        tango.GetComponent<TangoPointCloud>().m_room.Add(new Plane(-Vector3.forward, new Vector3(0, 0, 3)));
        var learnModePanel = Obj("LearnModePanel");
        Obj("LearnMoreManager", typeof(LearnMoreManager)).GetComponent<LearnMoreManager>().m_learnModePanel = learnModePanel;

        var trex = Obj("T-Rex", typeof(Animator), typeof(BasicAnimActionScript), typeof(AnimTestScript));
        trex.GetComponent<Animator>().Play("idle");
        // The collider spans y 0 to 1, is 1 wide and 2 deep.
        Box<BasicAnimActionScript>(trex, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 2)).m_playButton = Sprite("play");
        trex.GetComponent<BasicAnimActionScript>().m_stopButton = Sprite("stop");
        var trice = Obj("Triceratops", typeof(Animator), typeof(WalkActionScript), typeof(LearnMoreScript));
        trice.GetComponent<Animator>().Play("idle");
        var learnMore = Obj("LearnMore", trice.transform);
        // The LearnMore panel starts hidden.
        learnMore.SetActive(false);
        Box<LearnMoreScript>(trice, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 2)).m_learnMore = learnMore;
        // Thin 1 x 0.01 x 1 boxes stand in for flat paintings.
        var sketch = Box<Transform>(Obj("Sketch"), Vector3.zero, new Vector3(1, 0.01f, 1)).gameObject;
        var skeleton = Box<Transform>(Obj("Skeleton"), Vector3.zero, new Vector3(1, 0.01f, 1)).gameObject;
        // All four become assets rather than scene objects.
        foreach (GameObject p in new[] { trex, trice, sketch, skeleton }) Prefab(p);

        var about = Obj("AboutDialog");
        var progress = Obj("VideoProgress", typeof(Image), typeof(RadialProgressScript));
        progress.GetComponent<RadialProgressScript>().m_TotalSec = 10;
        var preview = Obj("Preview");
        Obj("PreviewImage", preview.transform, typeof(RawImage));

        var go = Obj("DinoManager", typeof(DinoManager), typeof(HiResScreenShots), typeof(Capture), typeof(GoogleAnalyticsV4));
        var dm = go.GetComponent<DinoManager>();
        // The models, thumbnails and initial scales are listed in the same order: T-Rex, then
        // Triceratops at scale 0.5.
        dm.m_Dinos = new[] { trex, trice };
        dm.m_thumbs = new[] { Blank(202, 202), Blank(202, 202) };
        dm.m_initScale = new[] { 1f, 0.5f };
        dm.m_painting = new[]
        {
            new DinoManager.Painting { name = "Sketch", m_object = sketch, m_thumbnail = Blank(210, 200) },
            new DinoManager.Painting { name = "Skeleton", m_object = skeleton, m_thumbnail = Blank(210, 200) },
        };
        dm.AboutDialog = about;
        dm.m_VideoProgressBar = progress.GetComponent<RadialProgressScript>();
        dm.m_previewContainer = preview;
        dm.m_logoImage = Blank(204, 78);
        dm.m_clientImage = Blank(204, 78);
        dm.ActiveButton = new GUISkin();
        dm.m_pointCloud = tango.GetComponent<TangoPointCloud>();
        dm.capture = go.GetComponent<Capture>();
        dm.googleAnalytics = go.GetComponent<GoogleAnalyticsV4>();
        // These four stay inactive after loading.
        Load(about, progress, preview, learnModePanel);
    }
}
