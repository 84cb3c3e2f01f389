/*
 * Drives the app end to end through Play scripts and checks the scene by finding objects by name.
 * Each scenario first answers getActviation with chumly records split by '|', whose ';' fields are
 * bundle, name, marker id, group flag, group id and scene bundle. Scripts track and lose markers,
 * press card buttons, click and wait in seconds, and the helpers read back which chumly sits under
 * a marker and which clip it plays. Steps given to Play.More act on the scene left by the earlier
 * Play.Run, so their order within a test matters.
 */
using System;
using CalmeZo.Example;
using CalmeZo.Models;
using CalmeZo.Scenes.AR;
using CalmeZo.Scenes.AR.MarkerHolder;
using CalmeZo.Systems;
using CalmeZo.Systems.Chumlies;
using UnityEngine;
using Xunit;

namespace CalmeZo.Tests
{
    /// <summary>
    /// The AR command, markers, chumlies, the card and dreamland.
    /// </summary>
    public class ARTests
    {
        /// <summary>
        /// Group 6: ERI (with Dance and a ground) on 0, UMI on 1, the group entry on 2, three more
        /// on 4 to 6 and, past the preload capacity, a missing bundle on 3.
        /// </summary>
        private const string Markers = "set getActviation Chumly/ERI.assetbundle;ERI;0;0;6;Dreamland/ROOM.assetbundle|Chumly/UMI.assetbundle;UMI;1;0;6;x|;GROUP;2;1;6;|Chumly/UMI.assetbundle;A;4;0;6;|Chumly/UMI.assetbundle;B;5;0;6;|Chumly/UMI.assetbundle;C;6;0;6;|Chumly/GONE.assetbundle;GONE;3;0;6;";

        /// <summary>
        /// Only the group 6 pair and its group entry on marker 2, so a dreamland opened from this
        /// group holds just ERI and UMI.
        /// </summary>
        private const string Group = "set getActviation Chumly/ERI.assetbundle;ERI;0;0;6;Dreamland/ROOM.assetbundle|Chumly/UMI.assetbundle;UMI;1;0;6;|;GROUP;2;1;6;";

        /// <summary>
        /// From the main menu into AR, until the loader has left.
        /// </summary>
        private static FrameMarkerManager AR(string markers)
        {
            // Waits five seconds before clicking AR, as the other entry tests do, then polls until
            // the SceneLoader object is gone, so callers start in a loaded AR scene with the
            // manager found.
            Play.Run(markers, "wait 5", "click AR", "wait 0.2");
            Play.Until(() => !Play.Active("SceneLoader"));
            return Host.Find<FrameMarkerManager>("FrameMarkerManager");
        }

        private static GameObject Shown(string marker)
        {
            Transform t = Host.Find<Transform>(marker);
            // A shown chumly sits as the marker's first child, so a marker with no child shows
            // nothing.
            return t.childCount == 0 ? null : t.GetChild(0).gameObject;
        }

        private static string Clip(string marker)
        {
            return Shown(marker).GetComponent<Animation>().playingClip;
        }

        [Fact]
        public void ARCommandOpensSingleOrDoubleMode()
        {
            // An AR command from the host opens AR without the menu click; S gives the single view
            // with a portrait screen and the main camera, and D gives the eye view.
            Play.Run(Markers, "set getCommandStr AR|S|", "wait 0.2");
            Play.Until(() => !Play.Active("SceneLoader"));
            Assert.True(Play.Active("SingleCanvas"));
            Assert.False(Play.Active("LeftEye"));
            Assert.True(Host.Find<Camera>("MainCamera").enabled);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            Assert.False(ARScene.Instance.EnableHeadTrack);

            // Run again with D: landscape, the LeftEye rig and its cursor, and head tracking on.
            Play.Run(Markers, "set getCommandStr AR|D|", "wait 0.2");
            Play.Until(() => !Play.Active("SceneLoader"));
            Assert.False(Play.Active("SingleCanvas"));
            Assert.True(Play.Active("LeftEye"));
            Assert.True(Play.Active("Cursor"));
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.True(ARScene.Instance.EnableHeadTrack);
        }

        [Fact]
        public void MarkersShowTheirChumlyHideItAndReuseIt()
        {
            Play.Run(Markers, "wait 5", "click AR", "wait 1.2");
            Assert.True(Play.Active("FrameMarkerManager"));
            Play.Until(() => !Play.Active("SceneLoader"));
            // Marker objects are active only for ids in the records: 6 belongs to C, while 7 and
            // 31 appear in none.
            Assert.True(Play.Active("6"));
            Assert.False(Play.Active("7"));
            Assert.False(Play.Active("31"));
            // While no marker is tracked, the preloaded chumlies wait as root objects named FBX:
            // five, the records ahead of GONE.
            Assert.Equal(5, Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "FBX" && t.parent == null).Length);

            // A first sighting plays Start with the ground cube shown and the C_Start sound; two
            // seconds later the idle clip runs and the cube is hidden.
            Play.More("track 0", "wait 0.1");
            GameObject eri = Shown("0");
            Assert.Equal("Start", Clip("0"));
            Assert.True(eri.GetComponent<Renderer>().enabled);
            Assert.True(eri.transform.Find("Cube").GetComponent<Renderer>().enabled);
            Assert.Equal("C_Start", Host.Find<AudioSource>("ChumlyAudioPlayer").clip.name);
            Play.More("wait 2");
            Assert.Equal("Defanlt", Clip("0"));
            Assert.False(eri.transform.Find("Cube").GetComponent<Renderer>().enabled);
            // Tracked after being seen, the marker keeps its chumly and tracing stays open.
            Host.Find<FrameMarker>("0").SetStatus(Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED);
            Assert.Same(eri, Shown("0"));

            // Losing the marker only stops drawing the chumly; tracking it again asks for no
            // bundle and shows the same object.
            Play.More("lose 0");
            Assert.False(eri.GetComponent<Renderer>().enabled);
            string output = Play.More("track 0");
            Assert.DoesNotContain("RequireChumlyAssetbundle", output);
            Assert.Same(eri, Shown("0"));
            Assert.True(eri.GetComponent<Renderer>().enabled);

            // Escape from AR returns to the main menu within five seconds and turns the AR scene
            // and eye rig off.
            Play.More("key Escape", "wait 5");
            Assert.True(Play.Active("MainMenu"));
            Assert.False(ARScene.Instance.enabled);
            Assert.False(Play.Active("LeftEye"));
        }

        [Fact]
        public void MissingBundleLogsAndTheMarkerCanBeTracedAgain()
        {
            AR(Markers);
            // A missing bundle logs a failure and leaves marker 3 empty, while marker 0 still
            // shows its chumly.
            string output = Play.More("track 3", "wait 0.5");
            Assert.Contains("load chumly failure:", output);
            Assert.Null(Shown("3"));
            Play.More("track 0", "wait 0.1");
            Assert.NotNull(Shown("0"));
            // Losing and tracking marker 3 again asks for its bundle once more, so a failed marker
            // can try again.
            Assert.Contains("RequireChumlyAssetbundle:3", Play.More("lose 3", "track 3"));
        }

        [Fact]
        public void ActionsCycleAndPosesNeverRepeat()
        {
            AR(Markers);
            // Button A moves every shown chumly to its next action: ERI cycles Dance, Action01,
            // Action02 and back to Dance, while UMI, without Dance, alternates Action01 and
            // Action02.
            Play.More("track 0", "wait 0.1", "track 1", "wait 0.1");
            string[] eri = { "Dance", "Action01", "Action02", "Dance" };
            string[] umi = { "Action01", "Action02", "Action01", "Action02" };
            for (int i = 0; i < 4; i++)
            {
                Play.More("click A");
                Assert.Equal(eri[i], Clip("0"));
                Assert.Equal(umi[i], Clip("1"));
            }
            string last = null;
            // Over twenty presses of B, UMI always plays some Pose0 clip and never the one it just
            // played.
            for (int i = 0; i < 20; i++)
            {
                Play.More("click B");
                Assert.StartsWith("Pose0", Clip("1"));
                Assert.NotEqual(last, Clip("1"));
                last = Clip("1");
            }
        }

        [Fact]
        public void CardButtonsActPoseOrGoToDreamland()
        {
            AR(Markers);
            // Dance held on the card has no effect after 0.4 s but has started Dance with the
            // wonderboy track by 0.6 s.
            Play.More("track 0", "wait 2.5", "track card", "press dance", "wait 0.4");
            Assert.Equal("Defanlt", Clip("0"));
            Play.More("wait 0.2");
            Assert.Equal("Dance", Clip("0"));
            Assert.Equal("wonderboy", Host.Find<AudioSource>("ChumlyAudioPlayer").clip.name);
            // A held pose button starts a Pose0 clip and plays C_Pose01 on one of the player's
            // audio sources.
            Play.More("release dance", "press pose", "wait 0.6");
            Assert.StartsWith("Pose0", Clip("0"));
            Assert.Contains(Host.Find<ChumlyAudioPlayer>("ChumlyAudioPlayer").GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "C_Pose01");
            // Pose then dance, pressed 0.2 s apart with dance held 0.4 s, opens dreamland, shown
            // by VRModeCanvas.
            Play.More("release pose", "press pose", "wait 0.2", "press dance", "wait 0.4");
            Assert.True(Play.Active("VRModeCanvas"));
        }

        [Fact]
        public void PoolDropsHiddenChumliesPastCapacityButNeverShownOnes()
        {
            FrameMarkerManager manager = AR(Markers);
            // Set after entry, so the pool holds one chumly from here on.
            manager.ChumlyPoolCapacity = 1;
            Play.More("track 0", "wait 0.1", "track 1", "wait 0.1");
            Assert.NotNull(Shown("0"));
            Assert.NotNull(Shown("1"));
            // ERI, hidden and past the capacity of one, is dropped and must be loaded again, while
            // UMI, still shown, is kept and drawn.
            Play.More("lose 0", "wait 0.1");
            Assert.Contains("RequireChumlyAssetbundle:0", Play.More("track 0"));
            Assert.True(Shown("1").GetComponent<Renderer>().enabled);
        }

        [Fact]
        public void ReleasedBundleIsLoadedAgain()
        {
            FrameMarkerManager manager = AR(Markers);
            // A separate preloader on the same manager, asked for marker 1's record and then
            // released, must load that bundle again rather than answer with the released one.
            ChumlyAssetbundlePreloader preloader = new ChumlyAssetbundlePreloader(manager, null);
            ChumlyInfo info = new ChumlyInfoManager().FindChumlyInfo(1);
            ChumlyAssetbundle loaded = null;
            preloader.RequireChumlyAssetbundle(info, (bundle, error) => loaded = bundle);
            Play.More("wait 0.5");
            preloader.Release(1);
            preloader.RequireChumlyAssetbundle(info, (bundle, error) => loaded = bundle);
            Play.More("wait 0.5");
            Assert.True(loaded.Fbx != null);
        }

        [Fact]
        public void PreloadCountsFailuresTowardCompletion()
        {
            // The only record has a missing bundle; LeftEye appears only once AR has opened, so a
            // failed load must still count toward finishing the preload.
            AR("set getActviation Chumly/GONE.assetbundle;GONE;3;0;6;x");
            Assert.True(Play.Active("LeftEye"));
        }

        [Fact]
        public void GroupMarkerOpensDreamlandWithTheGroupAroundTheStage()
        {
            AR(Group);
            // Tracking the group entry opens dreamland, and the output of the whole load is
            // checked for errors.
            string output = Play.More("track 2", "wait 0.1");
            Assert.True(Play.Active("VRModeCanvas"));
            output += Play.Until(() => !Play.Active("SceneLoader"));
            output += Play.More("wait 1");
            Assert.DoesNotContain("Error", output);
            Assert.True(Play.Active("ROOM"));
            Transform stage = Host.Find<Transform>("Stage");
            Assert.Equal(2, stage.childCount);
            // The two members stand around the stage at 120 and 240 degrees of yaw, the second
            // playing the idle clip.
            Assert.Equal(120, stage.GetChild(0).localRotation.eulerAngles.y, 1);
            Assert.Equal(240, stage.GetChild(1).localRotation.eulerAngles.y, 1);
            Assert.Equal("Defanlt", stage.GetChild(1).GetChild(0).GetComponent<Animation>().playingClip);
        }

        [Fact]
        public void DoubleGoesToDreamlandWithTheShownChumlyAndBack()
        {
            AR(Markers);
            // Button M takes the shown UMI into dreamland, alone on the stage at scale 3, keeping
            // the eye view with no MainCamera.
            Play.More("track 1", "wait 0.1", "click M", "wait 0.2");
            Play.Until(() => !Play.Active("SceneLoader"));
            Play.More("wait 0.5");
            Transform stage = Host.Find<Transform>("Stage");
            Assert.Equal(1, stage.childCount);
            Assert.Equal(3, stage.GetChild(0).localScale.x);
            Assert.True(Play.Active("LeftEye"));
            Assert.Null(Host.Find<Camera>("MainCamera"));
            // Escape returns to AR in Double mode with the eye rig, not to the menu.
            Play.More("key Escape", "wait 0.2");
            Play.Until(() => Play.Active("FrameMarkerManager") && !Play.Active("SceneLoader"));
            Assert.Equal(ARVisionMode.Double, ARScene.VisonMode);
            Assert.True(Play.Active("LeftEye"));
        }

        [Fact]
        public void CardShowsItsPartsOnlyWhileTracked()
        {
            AR(Markers);
            ImageTargetCardTrackableEventHandler card = Host.Find<ImageTargetCardTrackableEventHandler>("card");
            // While the card is lost, the card model's renderer and collider are both off, so a
            // raycast cannot hit it.
            Play.More("lose card");
            Assert.False(card.isBeingTracked);
            Assert.False(Host.Find<Renderer>("CardModel").enabled);
            Assert.False(Host.Find<BoxCollider>("CardModel").enabled);
            Play.More("track card");
            Assert.True(card.isBeingTracked);
            Assert.True(Host.Find<Renderer>("CardModel").enabled);
            Assert.True(Host.Find<BoxCollider>("CardModel").enabled);
        }

        [Fact]
        public void ChumlyInfoManagerPreloadsLeavesAndFindsByMarkerAndGroup()
        {
            Play.Fresh();
            // Records: ERI on 0 and UMI on 1 in group 6, the group entry G on 2, and CN on 9 in
            // group 9 with the only scene.
            Android.InteropService.Set("getActviation", "a;ERI;0;0;6;null|;G;2;1;6;|b;UMI;1;0;6;|c;CN;9;0;9;Dreamland/ROOM.assetbundle");
            ChumlyInfoManager manager = new ChumlyInfoManager();
            // Preloading skips the group entry and keeps record order; a count of 5 gives the
            // three non-group records.
            Assert.Equal(new[] { "ERI", "UMI" }, Array.ConvertAll(manager.GetPreloadChumlyInfos(2), i => i.name));
            Assert.Equal(3, manager.GetPreloadChumlyInfos(5).Length);
            Assert.True(manager.FindChumlyInfo(2).isGroup);
            Assert.Null(manager.FindChumlyInfo(3));
            Assert.Equal(9, manager.FindChumlyGroupInfo(9).groupId);
            Assert.Null(manager.FindChumlyGroupInfo(7));
            // Marker ids in record order, the group entry included.
            Assert.Equal(new System.Collections.Generic.List<int> { 0, 2, 1, 9 }, manager.GetMarkIds());

            Android.InteropService.Set("getActviation", "a;ERI;0;0;6;x/null.assetbundle|c;CN;9;0;9;");
            // The random scene comes from one of the groups, and CN's group has an empty scene
            // field, so either value may come back.
            Assert.Contains(new ChumlyInfoManager().GetRandomScene(), new[] { "", "x/null.assetbundle" });
            Android.InteropService.Set("getActviation", "c;CN;9;0;9;Dreamland/ROOM.assetbundle");
            Assert.Equal("Dreamland/ROOM.assetbundle", new ChumlyInfoManager().GetRandomScene());
        }

        [Fact]
        public void TaskWatchLogsWholeIntervals()
        {
            TaskWatch watch = new TaskWatch("t");
            System.IO.StringWriter output = new System.IO.StringWriter();
            System.IO.TextWriter console = Console.Out;
            Console.SetOut(output);
            watch.Start();
            // Sleeps just past one second so the logged time must reach 1000.
            System.Threading.Thread.Sleep(1050);
            watch.Report("p");
            Console.SetOut(console);
            string logged = output.ToString();
            // Reads the number after the label text, parsed with the invariant culture so a '.'
            // decimal point works on any machine.
            Assert.InRange(double.Parse(logged.Substring(logged.IndexOf("耗时:") + 3).Trim(), System.Globalization.CultureInfo.InvariantCulture), 1000, 60000);
        }
    }
}
