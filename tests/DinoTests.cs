/*
 * Drives the dinosaur scene through Scene, a disposable harness that takes newline-separated
 * commands (frames, taps at screen pixels, presses and drags, waits in seconds, camera poses,
 * permission answers, depth switches, key presses, sent messages) and returns text. Each test
 * looks in that text, or in Scene.Log, for analytics, host, animator and GUI lines. Each test
 * builds and disposes its own Scene in a using block, and permission answers are given ahead of
 * the first frame. A few tests reach past the UI to call DinoManager directly or read scripts
 * through Scene.Get and reflection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Each job of the dinosaur scene, typed as a user would, then the rules they rest on.</summary>
public class DinoTests
{
    /// <summary>
    /// Selects the T-Rex row, aims the camera so the centre tap meets the floor, then taps the
    /// target button, which the gui dump lists at 960 540 once a row is selected. In the placing
    /// tests a last camera value of 30 reaches the floor and 0 reaches the wall.
    /// </summary>
    const string PlaceTRex = "frame\ntap 1600 850\ncamera 0 0 0 0 30\ntap 960 540\nframe";
    /// <summary>
    /// Same steps for the Triceratops row, which sits at y 620 in the side panel.
    /// </summary>
    const string PlaceTriceratops = "frame\ntap 1600 620\ncamera 0 0 0 0 30\ntap 960 540\nframe";
    /// <summary>
    /// Close hides the main panel and leaves the open button, photo button and camera switch. Open
    /// brings the panel back, which also ends a walk and turns Learn More off.
    /// </summary>
    const string Close = "tap 1370 941\nframe", Open = "tap 1882 941\nframe";

    [Fact]
    public void Start_answers_permissions_starts_analytics_and_turns_depth_off()
    {
        using (var s = new Scene("dino"))
        {
            // Start-up runs the permission checks, so the CAMERA answer comes before the first
            // frame. RECORD_AUDIO gets no answer yet is expected as GRANTED, so an unanswered
            // permission reads as granted. NEVER_ASK shows up as never ask True in the host
            // request.
            s.Do("answer CAMERA NEVER_ASK\nframe");
            Assert.Contains("analytics: session start", s.Log);
            Assert.Contains("permission: RECORD_AUDIO GRANTED", s.Log);
            Assert.Contains("Tango: depth camera rate DISABLED", s.Log);
            Assert.Contains("host: force camera permission, never ask True", s.Log);
        }
    }

    [Fact]
    public void Side_panel_closes_opens_and_lists_illustrations()
    {
        using (var s = new Scene("dino"))
        {
            // Gui lines read Kind "text" [style], followed by a tap point or disabled where the
            // dump gives one. A fresh scene opens on the 3D models tab at 100%.
            string g = s.Do("frame\ngui");
            Assert.Contains("Button \"3D models\" [TabButtonSelected]", g);
            Assert.Contains("Button \"Illustrations\" [TabButton]", g);
            Assert.Contains("Label \"100%\" [ScaleLabel]", g);
            Assert.Contains("Box \"Triceratops\" [ObjectPanel]", g);
            g = s.Do(Close + "\ngui");
            Assert.DoesNotContain("[MainPanel]", g);
            Assert.Contains("[OpenButtonStyle]", g);
            Assert.Contains("[PhotoButton]", g);
            Assert.Contains("[CameraSwitch]", g);
            // 1792 1039 is the Illustrations tab, the same tap the later tests use to switch tabs.
            g = s.Do(Open + "\ntap 1792 1039\nframe\ngui");
            Assert.Contains("Label \"Sketch\" [IllustrationPanel]", g);
            Assert.Contains("Label \"Skeleton\" [IllustrationPanel]", g);
        }
    }

    [Fact]
    public void Tap_selects_a_row_a_second_tap_deselects_and_a_drag_scrolls()
    {
        using (var s = new Scene("dino"))
        {
            string g = s.Do("frame\ntap 1600 850\ngui");
            Assert.Contains("Box \"T-Rex\" [SelectedObjectPanel]", g);
            Assert.Contains("Button \"<size=26>OK</size>\" [PlaceButton]", g);
            Assert.Contains("[TargetButton] tap 960 540", g);
            // Tapping the selected row again clears the selection, and the target button goes with
            // it.
            g = s.Do("tap 1600 850\ngui");
            Assert.Contains("Box \"T-Rex\" [ObjectPanel]", g);
            Assert.DoesNotContain("[TargetButton]", g);
            // A press, a 5-pixel drag and a release starting near the Triceratops row leave
            // Triceratops selected. The assertion also pins the tap point the dump gives for that
            // row afterwards.
            g = s.Do("press 1600 600\ndrag 1600 605\nrelease\ngui");
            Assert.Contains("Box \"Triceratops\" [SelectedObjectPanel] tap 1668 642", g);
        }
    }

    [Fact]
    public void A_model_stands_on_the_floor_facing_the_user()
    {
        using (var s = new Scene("dino"))
        {
            string g = s.Do(PlaceTRex + "\nshow T-Rex(Clone)\ngui");
            Assert.Contains("analytics: Dino/Place/T-Rex", g);
            // With the camera at the origin and the floor tap, the model lands 2.25 ahead at
            // height -1.30, turned to 200 degrees about y.
            Assert.Contains("position (0.00, -1.30, 2.25), rotation (0.00, 200.00, 0.00)", g);
            // Once a model is placed, its row offers an action button with an empty caption and
            // REMOVE instead of OK.
            Assert.Contains("Button \"\" [ActionButton]", g);
            Assert.Contains("Button \"<size=26>REMOVE</size>\" [RemoveObjButton]", g);
        }
    }

    [Fact]
    public void The_wall_is_no_place_for_a_model()
    {
        using (var s = new Scene("dino"))
        {
            // A last camera value of 0 aims the centre at the wall. Placing fails with a message,
            // and the row stays selected.
            string g = s.Do("frame\ntap 1600 850\ncamera 0 0 0 0 0\ntap 960 540\nframe\ngui");
            Assert.Contains("Box \"Invalid position\" [BoxInfoMessage]", g);
            Assert.Contains("Box \"T-Rex\" [SelectedObjectPanel]", g);
            // The message clears by itself within 2 s.
            Assert.DoesNotContain("Invalid position", s.Do("wait 2\ngui"));
        }
    }

    [Fact]
    public void Without_depth_the_model_stands_before_the_device_after_3_s()
    {
        using (var s = new Scene("dino"))
        {
            // With depth off, the OK button turns into a disabled Wait label.
            Assert.Contains("Label \"<size=26>Wait</size>\" [PlaceButton] disabled", s.Do("frame\ntap 1600 850\ndepth off\ncamera 0 0 0 0 30\ntap 960 540\nframe\ngui"));
            // Nothing is placed at 2.5 s. By 3 s the clone stands 1.25 ahead at the floor height
            // of -1.30, one metre nearer than the 2.25 of a depth placement.
            Assert.Contains("not in the scene", s.Do("wait 2.5\nshow T-Rex(Clone)"));
            Assert.Contains("position (0.00, -1.30, 1.25)", s.Do("wait 0.5\nshow T-Rex(Clone)"));
        }
    }

    [Fact]
    public void A_wait_taken_over_by_a_second_item_or_a_tab_switch_places_nothing()
    {
        using (var s = new Scene("dino"))
        {
            // Two waits overlap here: the Triceratops request made during the T-Rex wait replaces
            // it, so after depth comes back only the Triceratops clone exists.
            string g = s.Do("frame\ntap 1600 850\ndepth off\ncamera 0 0 0 0 30\ntap 960 540\nframe\ntap 1600 620\ntap 960 540\nframe\ndepth on\nframe\nframe\nshow T-Rex(Clone)\nshow Triceratops(Clone)");
            Assert.Contains("T-Rex(Clone): not in the scene", g);
            Assert.Contains("Triceratops(Clone): active True", g);
            // This output is appended to g, so the Exception check covers both runs. Here a tab
            // switch during the wait drops the pending T-Rex.
            g += s.Do("depth off\ntap 1600 850\ntap 960 540\nframe\ntap 1792 1039\nframe\ndepth on\nframe\nframe\nshow T-Rex(Clone)");
            Assert.Contains("T-Rex(Clone): not in the scene", g);
            Assert.DoesNotContain("Exception", g);
        }
    }

    [Fact]
    public void An_illustration_hangs_on_the_wall_and_nowhere_else()
    {
        using (var s = new Scene("dino"))
        {
            // On the Illustrations tab, 1600 930 is the Sketch row. With a level camera the centre
            // tap meets the wall 3 ahead, at height 0.
            string g = s.Do("frame\ntap 1792 1039\ntap 1600 930\ncamera 0 0 0 0 0\ntap 960 540\nframe\nshow Sketch(Clone)");
            Assert.Contains("analytics: Illustration/Place/Sketch", g);
            Assert.Contains("Sketch(Clone): active True, position (0.00, 0.00, 3.00)", g);
            // 1600 680 is the Skeleton row. With the camera turned 180 degrees it faces no wall,
            // so the illustration is refused rather than placed elsewhere.
            g = s.Do("tap 1600 680\ncamera 0 0 0 180 0\ntap 960 540\nframe\ngui\nshow Skeleton(Clone)");
            Assert.Contains("Box \"Invalid position\" [BoxInfoMessage]", g);
            Assert.Contains("Skeleton(Clone): not in the scene", g);
        }
    }

    [Fact]
    public void A_model_facing_no_surface_falls_back_to_the_outdoor_placement()
    {
        using (var s = new Scene("dino"))
        {
            // Turned away with nothing to hit, the T-Rex goes 1.25 along the device's forward,
            // which is now -z, at the usual -1.30.
            Assert.Contains("position (0.00, -1.30, -1.25)", s.Do("frame\ntap 1600 850\ncamera 0 0 0 180 0\ntap 960 540\nframe\nshow T-Rex(Clone)"));
        }
    }

    [Fact]
    public void The_shared_scale_steps_shrinks_to_the_smallest_model_and_resets()
    {
        using (var s = new Scene("dino"))
        {
            // With nothing placed, both scale buttons are disabled. 1488 957 is minus and 1840 957
            // is plus.
            string g = s.Do("frame\ngui");
            Assert.Contains("[ScaleMinusButton] disabled", g);
            Assert.Contains("[ScalePlusButton] disabled", g);
            // Holding minus for half a second brings 100% down to 85%: three 5% steps, matching
            // the single ReduceSize step to 0.95 in a later test.
            Assert.Contains("\"85%\"", s.Do(PlaceTRex + "\npress 1488 957\nwait 0.5\nrelease\ngui"));
            // Placing Triceratops drops the shared scale to 50%, and the T-Rex already standing
            // follows it to 0.5.
            g = s.Do("tap 1600 620\ntap 960 540\nframe\nframe\ngui\nshow T-Rex(Clone)");
            Assert.Contains("\"50%\"", g);
            Assert.Contains("scale (0.50, 0.50, 0.50)", g);
            // 1753 776 is the T-Rex REMOVE tap (see the remove test), and 1753 560 is the same
            // spot on the Triceratops row. With both models gone, the label returns to 100%.
            Assert.Contains("\"100%\"", s.Do("tap 1753 560\nframe\ntap 1753 776\nframe\ngui"));
        }
    }

    [Fact]
    public void Scale_stays_between_5_and_100_percent()
    {
        using (var s = new Scene("dino"))
        {
            // Six-second holds run past either end: minus stops at 5% and plus at 100%, and each
            // button is disabled at its limit.
            string g = s.Do(PlaceTRex + "\npress 1488 957\nwait 6\nrelease\ngui");
            Assert.Contains("\"5%\"", g);
            Assert.Contains("[ScaleMinusButton] disabled", g);
            g = s.Do("press 1840 957\nwait 6\nrelease\ngui");
            Assert.Contains("\"100%\"", g);
            Assert.Contains("[ScalePlusButton] disabled", g);
        }
    }

    [Fact]
    public void Remove_destroys_the_clone_and_offers_placing_again()
    {
        using (var s = new Scene("dino"))
        {
            // After the removal both rows read Tap to position again, hence exactly two such lines
            // in the dump.
            string g = s.Do(PlaceTRex + "\ntap 1753 776\nframe\nshow T-Rex(Clone)\ngui");
            Assert.Contains("analytics: Dino/Remove/T-Rex", g);
            Assert.Contains("T-Rex(Clone): not in the scene", g);
            Assert.Equal(2, g.Split('\n').Count(l => l.Contains("\"Tap to position\"")));
            // Places Sketch on the wall as in the illustration test, then removes it with the
            // REMOVE tap at 1658 858.
            g = s.Do("tap 1792 1039\ntap 1600 930\ncamera 0 0 0 0 0\ntap 960 540\nframe\ntap 1658 858\nframe\nshow Sketch(Clone)");
            Assert.Contains("analytics: Illustration/Remove/Sketch", g);
            Assert.Contains("Sketch(Clone): not in the scene", g);
        }
    }

    [Fact]
    public void The_action_button_roars_and_stops()
    {
        using (var s = new Scene("dino"))
        {
            // 1658 776 is the T-Rex action button. Starting the roar also closes the menu.
            string g = s.Do(PlaceTRex + "\ntap 1658 776\nframe\nshow T-Rex(Clone)\ngui");
            Assert.Contains("analytics: Dino/Animate/T-Rex", g);
            Assert.Contains("Animator: state roar", g);
            Assert.Contains("[OpenButtonStyle]", g);
            s.Do(Open);
            var script = s.Get<BasicAnimActionScript>("T-Rex(Clone)");
            // While the roar plays, the first button from getButtons is drawn with the script's
            // stop texture. Assert.Same checks that it is the very same object.
            Assert.Same(script.m_stopButton.texture, ((IDinoActionScript)script).getButtons()[0].Style.normal.background);
            // A second press of the action button returns the model to idle.
            Assert.Contains("Animator: state idle", s.Do("tap 1658 776\nframe\nshow T-Rex(Clone)"));
        }
    }

    [Fact]
    public void Walk_sends_the_model_to_the_tapped_floor()
    {
        using (var s = new Scene("dino"))
        {
            // 1658 560 is the Triceratops action button, which starts walk mode with a prompt. 700
            // 300 is the floor tap, and after 1 s the model is on its way at x -0.24, z 1.81.
            string g = s.Do(PlaceTriceratops + "\ntap 1658 560\nframe\ngui\ntap 700 300\nwait 1\nshow Triceratops(Clone)");
            Assert.Contains("analytics: Dino/Walk/Triceratops", g);
            Assert.Contains("Box \"Tap where it should walk\" [BoxInfoMessage]", g);
            Assert.Contains("position (-0.24, -1.30, 1.81)", g);
            // Four seconds in all after the tap, the model is at (-0.50, -1.30, 1.33) and the walk
            // prompt is gone.
            g = s.Do("wait 3\nshow Triceratops(Clone)\ngui");
            Assert.Contains("position (-0.50, -1.30, 1.33)", g);
            Assert.DoesNotContain("[BoxInfoMessage]", g);
        }
    }

    [Fact]
    public void Opening_the_menu_stops_the_walk()
    {
        using (var s = new Scene("dino"))
        {
            string g = s.Do(PlaceTriceratops + "\ntap 1658 560\nframe\ntap 700 300\nframe\n" + Open + "\nshow Triceratops(Clone)\nwait 1\nshow Triceratops(Clone)");
            // Keeps each Triceratops line only up to ", rotation", so activity and position must
            // match while rotation may differ. A matching line without that text would make
            // Substring throw.
            string[] at = g.Split('\n').Where(l => l.StartsWith("Triceratops(Clone)")).Select(l => l.Substring(0, l.IndexOf(", rotation"))).ToArray();
            Assert.Equal(at[0], at[1]);
        }
    }

    [Fact]
    public void Dragging_a_placed_model_turns_it()
    {
        using (var s = new Scene("dino"))
        {
            // A 100-pixel drag to the right turns the model from 200 to 150 degrees, so here 100
            // pixels give -50 degrees.
            Assert.Contains("rotation (0.00, 150.00, 0.00)", s.Do(PlaceTRex + "\n" + Close + "\npress 960 540\ndrag 1060 540\nrelease\nshow T-Rex(Clone)"));
        }
    }

    [Fact]
    public void The_photo_button_saves_a_png_at_twice_the_screen_and_previews_it()
    {
        using (var s = new Scene("dino"))
        {
            // With the menu closed, 1834 86 is the shutter, and the analytics label lists the
            // placed model.
            string g = s.Do(PlaceTRex + "\n" + Close + "\ntap 1834 86\nframe\nframe\nshow Preview\ngui");
            Assert.Contains("analytics: Photo/Take/Dinos : T-Rex", g);
            Assert.Contains("Box \"Photo saved\"", g);
            // The preview is 3840x2160, twice a 1920x1080 screen. The PNG read back from
            // Storage/Pictures must be the only one there, because Single throws otherwise.
            Assert.Contains("PreviewImage/RawImage: texture 3840x2160", g);
            var png = new Texture2D(1, 1);
            Assert.True(png.LoadImage(File.ReadAllBytes(Directory.GetFiles(Path.Combine(s.Storage, "Pictures"), "*.png").Single())));
            Assert.Equal(3840, png.width);
        }
    }

    [Fact]
    public void Without_write_permission_the_photo_button_asks_the_host_first()
    {
        using (var s = new Scene("dino"))
        {
            // With WRITE_EXTERNAL_STORAGE denied, the first shutter press only asks the host,
            // which grants it, so the photo comes on the second press.
            string g = s.Do("answer WRITE_EXTERNAL_STORAGE DENIED\nframe\n" + Close + "\ntap 1834 86\nframe");
            Assert.Contains("host: force write permission, never ask False: granted", g);
            Assert.DoesNotContain("Photo/Take", g);
            Assert.Contains("analytics: Photo/Take", s.Do("tap 1834 86\nframe"));
        }
    }

    [Fact]
    public void Video_records_for_10_s_then_previews_its_thumbnail()
    {
        using (var s = new Scene("dino"))
        {
            // 1704 86 switches the camera mode to video. The next shutter press starts a 10 s
            // recording, so halfway through the progress image is filled to 0.5.
            string g = s.Do("frame\n" + Close + "\ntap 1704 86\ntap 1834 86\nwait 5\nshow VideoProgress");
            Assert.Contains("analytics: Video/Take/", g);
            Assert.Contains("VideoProgress: active True", g);
            Assert.Contains("Image: fill 0.5", g);
            // After the full 10 s the save message shows, and a second later the preview holds a
            // 320x180 thumbnail. Exactly one mp4 is written.
            g = s.Do("wait 5\ngui\nwait 1\nshow Preview");
            Assert.Contains("Box \"Video saved\"", g);
            Assert.Contains("PreviewImage/RawImage: texture 320x180", g);
            Assert.Single(Directory.GetFiles(Path.Combine(s.Storage, "Pictures"), "*.mp4"));
        }
    }

    [Fact]
    public void Missing_permissions_are_forced_before_recording()
    {
        using (var s = new Scene("dino"))
        {
            // With both permissions answered NEVER_ASK, the host is asked to force each of them,
            // and no recording starts.
            string g = s.Do("answer RECORD_AUDIO NEVER_ASK\nanswer WRITE_EXTERNAL_STORAGE NEVER_ASK\nframe\n" + Close + "\ntap 1704 86\ntap 1834 86");
            Assert.Contains("host: force write permission, never ask True", g);
            Assert.Contains("host: force record permission, never ask True", g);
            Assert.DoesNotContain("Video/Take", g);
        }
    }

    [Fact]
    public void Back_closes_the_menu_then_stops_recording_then_closes_about_then_quits()
    {
        using (var s = new Scene("dino"))
        {
            // Escape peels away one layer per press, and an open menu is the first to close.
            Assert.Contains("[OpenButtonStyle]", s.Do("frame\nkey Escape\nframe\ngui"));
            // During a recording, Escape stops it rather than quitting.
            Assert.Contains("host: recording stopped", s.Do("wait 1\ntap 1704 86\ntap 1834 86\nkey Escape"));
            // With the About dialog open (96 994), Escape closes it and does not quit. The show
            // result lands in Log, which is checked next.
            Assert.DoesNotContain("Application.Quit", s.Do("wait 1\ntap 96 994\nkey Escape\nshow AboutDialog"));
            Assert.Contains("AboutDialog: active False", s.Log);
            // With nothing left open, Escape quits, and the player records this in QuitRequested.
            Assert.Contains("Application.Quit", s.Do("wait 1\nkey Escape"));
            Assert.True(Player.QuitRequested);
        }
    }

    [Fact]
    public void About_closes_the_menu_and_shows_the_dialog()
    {
        using (var s = new Scene("dino"))
        {
            // A selected row does not survive About: the menu closes and the target button is
            // gone.
            string g = s.Do("frame\ntap 1600 850\ntap 96 994\nframe\nshow AboutDialog\ngui");
            Assert.Contains("AboutDialog: active True", g);
            Assert.Contains("[OpenButtonStyle]", g);
            Assert.DoesNotContain("[TargetButton]", g);
        }
    }

    [Fact]
    public void The_video_button_asks_the_host_to_show_the_video()
    {
        using (var s = new Scene("dino"))
        {
            // 96 846 is the video button, and its request goes to both the host and analytics.
            string g = s.Do("frame\ntap 96 846");
            Assert.Contains("host: show video", g);
            Assert.Contains("analytics: Video/Start", g);
        }
    }

    [Fact]
    public void Open_gallery_only_with_the_menu_closed()
    {
        using (var s = new Scene("dino"))
        {
            // A photo is taken first, so the gallery call has an IMG_ file under Storage/Pictures
            // to point at.
            s.Do(Close + "\ntap 1834 86\nframe\nframe");
            Assert.Contains("host: open gallery at " + Path.Combine(s.Storage, "Pictures") + "/IMG_", s.Do("send DinoManager OpenGallery"));
            // With the menu open, the same message is ignored.
            Assert.DoesNotContain("open gallery", s.Do(Open + "\nsend DinoManager OpenGallery"));
        }
    }

    [Fact]
    public void Reduce_size_steps_down_and_collisions_ignore_the_swapped_repeat()
    {
        using (var s = new Scene("dino"))
        {
            s.Do(PlaceTRex);
            var dm = s.Get<DinoManager>("DinoManager");
            GameObject trex = Player.FindAny("T-Rex(Clone)"), camera = Player.FindAny("Main Camera");
            // One call takes the scale from 1 to 0.95.
            dm.ReduceSize(trex);
            Assert.Contains("scale (0.95, 0.95, 0.95)", s.Do("frame\nshow T-Rex(Clone)"));
            // With fixed 0.05 steps, 31 calls would reach -0.55, while 0.95 to the 31st power
            // would be about 0.20. The label reads 5%, so the steps are fixed and floored at 5%.
            for (int i = 0; i < 30; i++) dm.ReduceSize(trex);
            Assert.Contains("\"5%\"", s.Do("frame\ngui"));
            // The same pair is reported twice with source and target swapped, and T-Rex must stay
            // the recorded source. The private field is read through reflection.
            dm.HandleCollision(trex, camera);
            dm.HandleCollision(camera, trex);
            FieldInfo source = typeof(DinoManager).GetField("lastCollisionSource", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal("T-Rex(Clone)", source.GetValue(dm));
        }
    }

    [Fact]
    public void A_click_toggles_learn_more_and_about_or_the_menu_switch_it_off()
    {
        using (var s = new Scene("dino"))
        {
            // A mouse click on the placed model turns Learn More on, and About or opening the menu
            // each turn it off again.
            Assert.Contains("LearnMore: active True", s.Do(PlaceTriceratops + "\n" + Close + "\nclick 960 540\nshow LearnMore"));
            Assert.Contains("LearnMore: active False", s.Do("tap 96 994\nframe\nshow LearnMore"));
            Assert.Contains("LearnMore: active True", s.Do("click 960 540\nshow LearnMore"));
            Assert.Contains("LearnMore: active False", s.Do(Open + "\nshow LearnMore"));
        }
    }

    [Fact]
    public void Anim_test_script_draws_a_hide_button_that_hides_the_model()
    {
        using (var s = new Scene("dino"))
        {
            // The clone is activated by message first. The test script then draws a Hide button
            // whose tap at 20 1055 deactivates the model.
            Assert.Contains("Button \"<size=30>Hide</size>\"", s.Do(PlaceTRex + "\nsend T-Rex(Clone) SetActive true\nframe\ngui"));
            Assert.Contains("T-Rex(Clone): active False", s.Do("tap 20 1055\nframe\nshow T-Rex(Clone)"));
        }
    }

    [Fact]
    public void Two_letter_code_of_the_system_language()
    {
        // The culture is swapped for this thread and restored in finally, so later tests keep
        // their own culture.
        CultureInfo old = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal("de", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
            // A language the helper does not return as its own code, Hindi here, gives en.
            CultureInfo.CurrentCulture = new CultureInfo("hi-IN");
            Assert.Equal("en", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
        }
        finally
        {
            CultureInfo.CurrentCulture = old;
        }
    }

    [Fact]
    public void Permissions_camera_is_forced_only_when_unknown_or_never_ask()
    {
        // Each answer gets its own scene because the camera check runs at start. UNKNOWN is forced
        // with never ask False, while DENIED is left alone.
        using (var s = new Scene("dino"))
        {
            Assert.Contains("host: force camera permission, never ask False", s.Do("answer CAMERA UNKNOWN\nframe"));
        }
        using (var s = new Scene("dino"))
        {
            Assert.DoesNotContain("force camera", s.Do("answer CAMERA DENIED\nframe"));
        }
    }
}
