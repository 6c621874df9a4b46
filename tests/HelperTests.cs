/*
 * Drives the helpers scene with the same Scene harness, clicking and tapping its objects at fixed
 * screen points and reading animator states, activity, colours and host or viewer lines from the
 * returned text. Several tests work on components directly, through Scene.Get, static Instance
 * properties or objects built in the test, and then run frames so the scene reacts. The last two
 * tests need no scene: they parse a tour JSON with JsonUtility and check the layer-mask helpers on
 * bare ints.
 */
using System;
using System.IO;
using QuaveRia.UnityHelper.Models;
using UnityEngine;
using Xunit;

/// <summary>Each job of the helpers scene, then the rules they rest on.</summary>
public class HelperTests
{
    /// <summary>
    /// Screen points of the scene's clickable objects, laid out in two rows at y 774 and y 306
    /// whose x steps by 234 from 336 (336, 570, 804 and so on).
    /// </summary>
    const string Calculator = "336 774", Light = "570 774", MouseAnim = "804 774", MouseAction = "1038 774", Palmyr = "1272 774",
        Hotspot = "1506 774", Replay = "336 306", Toggle = "570 306", ToggleSelf = "804 306", Trigger1 = "1038 306", Trigger2 = "1272 306";

    [Fact]
    public void Auto_animate_roars_once_near_and_never_from_afar()
    {
        using (var s = new Scene("helpers"))
        {
            // A second dinosaur is built in the test at (5, 0, 20). Its collider sits on a child
            // named Body, attached with worldPositionStays false so it keeps a zero local offset.
            var childDino = new GameObject("ChildDino", typeof(Animator), typeof(AutoAnimateBehavior));
            childDino.GetComponent<Animator>().Play("idle");
            childDino.transform.position = new Vector3(5, 0, 20);
            new GameObject("Body", typeof(BoxCollider)).transform.SetParent(childDino.transform, false);
            // With the camera where the scene leaves it, six seconds pass without a roar.
            Assert.Contains("state idle", s.Do("wait 6\nshow Dino"));
            // Moving the camera to (0, 0, 19) brings the roar within two frames, and 1.5 s later
            // the animator is idle again.
            Assert.Contains("state roar", s.Do("camera 0 0 19\nframe\nframe\nshow Dino"));
            Assert.Contains("state idle", s.Do("wait 1.5\nshow Dino"));
            // StopAnimation puts the animator back to idle at time 0.
            s.Get<AutoAnimateBehavior>("Dino").StopAnimation();
            Assert.Contains("state idle, time 0.00", s.Do("show Dino"));
            // Near ChildDino the roar comes too, although its collider sits on a child object.
            Assert.Contains("state roar", s.Do("camera 5 0 19\nframe\nframe\nshow ChildDino"));
        }
    }

    [Fact]
    public void Calculator_plays_once_until_reset_and_answers_its_events()
    {
        using (var s = new Scene("helpers"))
        {
            // The second click does not restart the animation, so its time keeps running to 0.17
            // rather than starting over.
            Assert.Contains("state Calculator Work, time 0.17", s.Do("frame\nclick " + Calculator + "\nframe\nclick " + Calculator + "\nshow CalculatorModel"));
            // AnimationStarted hides both Hotspots and TapToStart. The TapToStart line is found in
            // Log.
            Assert.Contains("Hotspots: active False", s.Do("send SubCalculator AnimationStarted\nshow Hotspots\nshow TapToStart"));
            Assert.Contains("TapToStart: active False", s.Log);
            // AnimationEnded brings TapToStart back. The enabled False check passes on any of the
            // three dumps.
            string g = s.Do("send SubCalculator AnimationEnded\nshow Hotspots\nshow TapToStart\nshow CalculatorModel");
            Assert.Contains("TapToStart: active True", g);
            Assert.Contains("enabled False", g);
            // After ActivateNumbersAnimation and 2 s, the Numbers emission is all but white. The
            // repeat 2.2 s later reaches the same value, so the effect can run again.
            Assert.Contains("emission RGBA(0.999, 0.999, 0.999, 1.000)", s.Do("send Calculator ActivateNumbersAnimation\nwait 2\nshow Numbers"));
            Assert.Contains("emission RGBA(0.999, 0.999, 0.999, 1.000)", s.Do("wait 2.2\nsend Calculator ActivateNumbersAnimation\nwait 2\nshow Numbers"));
            Assert.Contains("state NumbersAnim", s.Do("send Calculator PlayNumbersSlideAnimation\nshow Numbers"));
            // ShowHotspot1 asks the viewer to stop its current behaviour and moves the calculator
            // to Hotspot1, which the later show of Calculator records in Log.
            Assert.Contains("viewer: stop current behaviour", s.Do("send Calculator ShowHotspot1"));
            Assert.Contains("viewer: play video sample.mp4", s.Do("send Calculator StartVideo\nshow Calculator"));
            Assert.Contains("state Hotspot1", s.Log);
        }
    }

    [Fact]
    public void Calculator_light_repeats_only_from_idle()
    {
        using (var s = new Scene("helpers"))
        {
            // One frame after a click, the light's Repeat state is at 0.07. A click while it runs
            // does not restart it, so its time goes on to 0.17.
            Assert.Contains("state Repeat, time 0.07", s.Do("frame\nclick " + Light + "\nframe\nshow CalculatorLight"));
            Assert.Contains("state Repeat, time 0.17", s.Do("click " + Light + "\nframe\nshow CalculatorLight"));
        }
    }

    [Fact]
    public void Delayed_spawn_shows_its_objects_after_the_delay()
    {
        using (var s = new Scene("helpers"))
        {
            // The spawn delay ends between 2.9 s and 3.1 s.
            Assert.Contains("Spawned: active False", s.Do("wait 2.9\nshow Spawned"));
            Assert.Contains("Spawned: active True", s.Do("wait 0.2\nshow Spawned"));
        }
    }

    [Fact]
    public void Image_binder_loads_the_png_from_the_ar_directory()
    {
        using (var s = new Scene("helpers"))
        {
            // The image comes from Storage/ar, where the test writes it as a 64x32 PNG.
            Directory.CreateDirectory(Path.Combine(s.Storage, "ar"));
            File.WriteAllBytes(Path.Combine(s.Storage, "ar", "x.png"), new Texture2D(64, 32).EncodeToPNG());
            Assert.Contains("RawImage: texture 64x32", s.Do("frame\nsend HotSpotImage Bind x.png\nframe\nframe\nshow HotSpotImage"));
            // Two later frames keep the very same Texture, so the bound image is not loaded again
            // each frame.
            Texture loaded = s.Get<UnityEngine.UI.RawImage>("HotSpotImage").texture;
            s.Do("frame\nframe");
            Assert.Same(loaded, s.Get<UnityEngine.UI.RawImage>("HotSpotImage").texture);
        }
    }

    [Fact]
    public void Hotspot_link_raises_only_on_a_new_value_and_the_text_shows_it()
    {
        using (var s = new Scene("helpers"))
        {
            var link = s.Get<HotSpotLink>("HotSpotLink");
            int raised = 0;
            link.onDataChanged.AddListener(v => raised++);
            // Setting the same value twice raises the event once, and null counts as a new value
            // and raises it again.
            link.Data = "Palmyra";
            link.Data = "Palmyra";
            Assert.Equal(1, raised);
            Assert.Contains("\"Palmyra\"", s.Do("frame\nshow HotSpotText"));
            link.Data = null;
            Assert.Equal(2, raised);
        }
    }

    [Fact]
    public void Hotspot_manager_and_popup_instances_are_the_scenes_or_a_new_lasting_one()
    {
        using (var s = new Scene("helpers"))
        {
            Assert.Same(s.Get<HotspotManager>("HotspotManager"), HotspotManager.Instance);
            // Destroying the scene's manager and running a frame makes Instance create a new one,
            // and later calls return that same object.
            UnityEngine.Object.Destroy(Player.FindAny("HotspotManager"));
            s.Do("frame");
            HotspotManager created = HotspotManager.Instance;
            Assert.NotNull(created);
            Assert.Same(created, HotspotManager.Instance);
            Assert.Same(s.Get<PopupHandler>("Popup"), PopupHandler.Instance);
        }
    }

    [Fact]
    public void Light_correction_and_light_masks()
    {
        using (var s = new Scene("helpers"))
        {
            // The directional light ends at 210 degrees about y, and its culling mask of -257 is
            // ~256, every layer but 8. The spot light sees layer 8 alone (1 << 8 = 256).
            Assert.Contains("rotation (0.00, 210.00, 0.00)", s.Do("frame\nshow Directional light"));
            Assert.Contains("culling mask -257", s.Log);
            Assert.Contains("culling mask 256", s.Do("show SpotLight"));
        }
    }

    [Fact]
    public void A_click_on_mouse_down_animation_starts_from_idle_and_stops_while_playing()
    {
        using (var s = new Scene("helpers"))
        {
            // From idle a click starts the animation, and a click while it plays sends it to stop.
            Assert.Contains("state start", s.Do("frame\nclick " + MouseAnim + "\nframe\nshow MouseAnim"));
            Assert.Contains("state stop", s.Do("click " + MouseAnim + "\nframe\nshow MouseAnim"));
        }
    }

    [Fact]
    public void A_click_on_mouse_execute_action_runs_its_mouse_execution_script()
    {
        using (var s = new Scene("helpers"))
        {
            // The click reaches the viewer through the object's mouse execution script.
            Assert.Contains("viewer: mouse action", s.Do("frame\nclick " + MouseAction));
        }
    }

    [Fact]
    public void Palmyr_starts_then_fades_out_and_restarts()
    {
        using (var s = new Scene("helpers"))
        {
            // A click plays Palmyr and hides its text.
            string g = s.Do("frame\nclick " + Palmyr + "\nshow Palmyr\nshow PalmyrText");
            Assert.Contains("state animation", g);
            Assert.Contains("PalmyrText: active False", g);
            // A second click half a second in starts a fade, and 0.5 s later the mesh colour has
            // alpha 0.5.
            Assert.Contains("colour RGBA(1.000, 1.000, 1.000, 0.500)", s.Do("wait 0.5\nclick " + Palmyr + "\nwait 0.5\nshow Mesh"));
            // A second later the animation is running again, and after six more seconds the text
            // is back.
            Assert.Contains("state animation", s.Do("wait 1\nshow Palmyr"));
            Assert.Contains("PalmyrText: active True", s.Do("wait 6\nshow PalmyrText"));
        }
    }

    [Fact]
    public void Popups_show_close_by_themselves_and_fall_back_to_imgui()
    {
        using (var s = new Scene("helpers"))
        {
            var popup = s.Get<PopupHandler>("Popup");
            // ShowPopup stays open. ShowAutoClose closes after its 1 s, and across that and the
            // extra ClosePopup the callback runs exactly once.
            popup.ShowPopup("Title", "Text");
            Assert.True(popup.IsActive());
            int closed = 0;
            popup.ShowAutoClose("Auto", "Text", 1f, () => closed++);
            s.Do("wait 1.1");
            Assert.False(popup.IsActive());
            popup.ClosePopup();
            Assert.Equal(1, closed);
            // Closing an auto-close popup early keeps its timer from closing the next popup shown.
            popup.ShowAutoClose("Auto", "Text", 1f);
            popup.ClosePopup();
            popup.ShowPopup("Title", "Text");
            s.Do("wait 1.1");
            Assert.True(popup.IsActive());
            // ShowToast is sent as a message, and the toast is gone within 5.1 s.
            Assert.Contains("\"Toast\"", s.Do("send Popup ShowToast Toast\nshow Body"));
            s.Do("wait 5.1");
            Assert.False(popup.IsActive());
            // With the scene's popup destroyed and a frame run, Instance falls back to a popup
            // drawn with IMGUI.
            UnityEngine.Object.Destroy(popup.gameObject);
            s.Do("frame");
            var handler = new PopupClosed();
            PopupHandler.Instance.ShowPopup("Fallback", "Text", "CLOSE", handler);
            Assert.True(PopupHandler.Instance.IsActive());
            string g = s.Do("frame\ngui");
            Assert.Contains("Label \"<size=55>Fallback</size>\"", g);
            Assert.Contains("Button \"<size=50>CLOSE</size>\"", g);
            // 960 730 is the fallback CLOSE button. The handler runs once and the popup closes.
            s.Do("tap 960 730");
            Assert.Equal(1, handler.Count);
            Assert.False(PopupHandler.Instance.IsActive());
            // A toast in the fallback shows its text without a CLOSE button.
            PopupHandler.Instance.ShowToast("Toast");
            g = s.Do("frame\ngui");
            Assert.Contains("Label \"<size=40>Toast</size>\"", g);
            Assert.DoesNotContain("CLOSE", g);
        }
    }

    /// <summary>
    /// Counts close callbacks for the fallback part of the popup test.
    /// </summary>
    class PopupClosed : PopupHandler.OnPopupEvent
    {
        public int Count;
        public void OnPopupClose() { Count++; }
    }

    [Fact]
    public void Hotspot_click_opens_and_closes_the_popup_and_faces_the_device()
    {
        using (var s = new Scene("helpers"))
        {
            // Clicking the hotspot logs its value change, opens the panel with its title and turns
            // the hotspot to 210.26 degrees about y, toward the device. A second click closes the
            // panel.
            string g = s.Do("frame\nclick " + Hotspot + "\nshow PopupPanel\nshow Hotspot");
            Assert.Contains("on value changed", g);
            Assert.Contains("PopupPanel: active True", g);
            Assert.Contains("Title/Text: \"Hotspot title\"", g);
            Assert.Contains("rotation (0.00, 210.26, 0.00)", g);
            Assert.Contains("PopupPanel: active False", s.Do("click " + Hotspot + "\nshow PopupPanel"));
        }
    }

    [Fact]
    public void Canvas_children_move_to_the_main_canvas_and_follow_the_object()
    {
        using (var s = new Scene("helpers"))
        {
            // After the first frame the canvas children sit under MainCanvas, and the placeholder
            // renderer is hidden.
            s.Do("frame");
            GameObject owner = Player.FindAny("QuaveRiaObject"), label1 = Player.FindAny("Label1"), label2 = Player.FindAny("Label2");
            Assert.Equal("MainCanvas", label1.transform.parent.name);
            Assert.Contains("MeshRenderer: enabled False", s.Do("show placeholder"));
            // Label1 follows the owner's activity, while Label2 stays inactive when the owner
            // comes back.
            owner.SetActive(false);
            Assert.False(label1.activeSelf);
            owner.SetActive(true);
            Assert.True(label1.activeSelf);
            Assert.False(label2.activeSelf);
            // Admin mode shows the placeholder from the next frame.
            owner.GetComponent<QuaveRiaGameObject>().m_isAdminMode = true;
            Assert.Contains("MeshRenderer: enabled True", s.Do("frame\nshow placeholder"));
            // Destroying the owner removes the moved label as well, within two frames.
            UnityEngine.Object.Destroy(owner);
            Assert.Contains("Label1: not in the scene", s.Do("frame\nframe\nshow Label1"));
        }
    }

    [Fact]
    public void Tap_to_replay_restarts_only_after_playing_through()
    {
        using (var s = new Scene("helpers"))
        {
            // Replay restarts only after playing through. A click while it runs leaves its time
            // going on, from 0.07 to 0.13.
            Assert.Contains("state Replay, time 0.07", s.Do("wait 1\nclick " + Replay + "\nshow Replay"));
            Assert.Contains("state Replay, time 0.13", s.Do("click " + Replay + "\nshow Replay"));
        }
    }

    [Fact]
    public void Toggle_flips_its_objects_and_can_hide_itself()
    {
        using (var s = new Scene("helpers"))
        {
            // The toggle shows Painting and logs its rotationVector, and the next click hides it
            // again.
            string g = s.Do("frame\nclick " + Toggle + "\nshow Painting");
            Assert.Contains("Painting: active True", g);
            Assert.Contains("rotationVector:", g);
            Assert.Contains("Painting: active False", s.Do("click " + Toggle + "\nshow Painting"));
            // ToggleSelf hides its own object while showing Shown.
            g = s.Do("click " + ToggleSelf + "\nshow ToggleSelf\nshow Shown");
            Assert.Contains("ToggleSelf: active False", g);
            Assert.Contains("Shown: active True", g);
        }
    }

    [Fact]
    public void A_tap_on_a_trigger_shows_its_text()
    {
        using (var s = new Scene("helpers"))
        {
            // A tap on the first trigger shows only text_1, and a click on the second shows
            // text_2.
            string g = s.Do("frame\ntap " + Trigger1 + "\nshow text_1\nshow text_2");
            Assert.Contains("text_1: active True", g);
            Assert.Contains("text_2: active False", g);
            Assert.Contains("text_2: active True", s.Do("click " + Trigger2 + "\nshow text_2"));
        }
    }

    [Fact]
    public void The_follower_sits_on_its_location_and_leaves_when_it_is_behind()
    {
        using (var s = new Scene("helpers"))
        {
            // Follower sits at its location's screen point. With the camera turned 180 degrees the
            // location is behind, and Follower is parked at -10000, -10000.
            Assert.Contains("Follower: active True, position (1115.88, 695.88, 0.00)", s.Do("frame\nshow Follower"));
            Assert.Contains("position (-10000.00, -10000.00, 0.00)", s.Do("camera 0 0 0 180 0\nframe\nshow Follower"));
        }
    }

    [Fact]
    public void Tap_effect_delayed_animator_and_action_behaviour()
    {
        using (var s = new Scene("helpers"))
        {
            // The delayed animator is disabled at start and enabled by 2 s. The action behaviour
            // draws a Coucou button, and TapEffect removes itself on Done.
            Assert.Contains("enabled False", s.Do("show DelayedAnimator"));
            Assert.Contains("enabled True", s.Do("wait 2\nshow DelayedAnimator"));
            Assert.Contains("Button \"<size=30>Coucou</size>\"", s.Do("gui"));
            Assert.Contains("TapEffect: not in the scene", s.Do("send TapEffect Done\nframe\nshow TapEffect"));
        }
    }

    [Fact]
    public void The_ar_directory_and_adf_come_from_the_host_repository()
    {
        using (var s = new Scene("helpers"))
        {
            // GetArDirectory gives Storage/ar with a trailing slash, and the ADF UUID is the one
            // the host repository holds.
            Assert.Equal(Path.Combine(s.Storage, "ar") + "/", QuaveRiaAndroidHelper.GetArDirectory());
            Assert.Equal(com.quaveria.repositories.UnityRepository.getInstance().getAdfUuid(), QuaveRiaAndroidHelper.GetAdfUuid());
        }
    }

    [Fact]
    public void A_tours_json_gives_its_stops_and_pois()
    {
        // Nested arrays parse into Data and Pois. 1.5 is exact in binary, so Equal needs no
        // tolerance.
        var tour = JsonUtility.FromJson<StopModelCollection>("{\"TourName\":\"Palmyra\",\"Data\":[{\"StopID\":7,\"Name\":\"Gate\",\"Pois\":[{\"ArPoiId\":3,\"Name\":\"Arch\",\"PosX\":1.5,\"IsPlaced\":true}]}]}");
        Assert.Equal("Palmyra", tour.TourName);
        Assert.Equal(7, tour.Data[0].StopID);
        Assert.Equal("Arch", tour.Data[0].Pois[0].Name);
        Assert.Equal(1.5, tour.Data[0].Pois[0].PosX);
        Assert.True(tour.Data[0].Pois[0].IsPlaced);
    }

    [Fact]
    public void Layer_masks_include_or_leave_out_the_given_layers()
    {
        // OnlyIncluding(8, 1) sets bits 8 and 1, giving 256 | 2 = 258. EverythingBut(8) clears bit
        // 8 alone, giving ~256 = -257.
        Assert.Equal(256 | 2, LightMenagment.LayerMaskHelper.OnlyIncluding(8, 1));
        Assert.Equal(~256, LightMenagment.LayerMaskHelper.EverythingBut(8));
        // Layer 3 has the bit value 8, which is absent from 256.
        Assert.True(LightMenagment.LayerMaskHelper.ContainsLayer(256, 8));
        Assert.False(LightMenagment.LayerMaskHelper.ContainsLayer(256, 3));
    }
}
