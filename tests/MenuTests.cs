/*
 * Drives the app from a cold start through scripted commands and checks what the scene shows: the
 * loader and its tips, the main and sub menus, the source lists, recentering, gaze clicks and
 * head-tracking limits. Each menu test starts with Play.Run, which resets the app's statics and
 * starts a new host. It then continues the same run with Play.More, so checks between steps see
 * the state the earlier steps left. Play.Active checks for an active object by name, and Host.Find
 * fetches a component by the name of its object. The rect-limit and camera tests instead build a
 * lone component in a test scene through Play.Scene and drive it with Host.Look and Host.Wait.
 */
using CalmeZo.Example;
using CalmeZo.Main.HeadTrack;
using CalmeZo.Scenes;
using CalmeZo.Scenes.Main;
using CalmeZo.Scenes.Support;
using CalmeZo.Scenes.Video;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CalmeZo.Tests
{
    /// <summary>
    /// Cold start, loading screen, main menu, source lists, recenter, gaze and head tracking,
    /// through the example's welcome and main scenes.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Seven entries separated by "|", each a figure, a title and a path separated by ";". With
        /// six cells to a page, as the list tests expect, the first page holds Cell0 to Cell5 and
        /// the second only Cell0; the SBS_ and PMO_ paths give the 3D and PMO tags.
        /// </summary>
        private const string Videos = "set getVideos Videos/film.png;Fly;Videos/SBS_Fly.mp4|Videos/film.png;Sea;Videos/PMO_Sea.mp4|Videos/film.png;Walk;Videos/Walk.mp4|x.png;D;d.mp4|x.png;E;e.mp4|x.png;F;f.mp4|x.png;G;g.mp4";

        /// <summary>
        /// Euler angles of the first MainScene's local rotation, which the head tests read as yaw
        /// in y and pitch in x.
        /// </summary>
        private static Vector3 Head()
        {
            return Object.FindObjectsOfType<MainScene>()[0].transform.localRotation.eulerAngles;
        }

        [Fact]
        public void ColdStartWithoutCommandShowsNormalLoaderThenMainMenu()
        {
            // Without a startup command the loader uses its normal canvas, not the VR one, and the
            // main menu replaces it within five seconds.
            Play.Run("wait 0.2");
            Assert.True(Play.Active("NormalModeCanvas"));
            Assert.False(Play.Active("VRModeCanvas"));
            Play.More("wait 5");
            Assert.True(Play.Active("MainMenu"));
            Assert.False(Play.Active("SceneLoader"));
        }

        [Fact]
        public void LoadingTipChangesEveryFiveSecondsNeverTwiceAndSpinnerTurns()
        {
            Play.Run("wait 0.1");
            // Raising the minimum keeps the loader up for the whole minute of checks below, so it
            // does not give way to the main menu while the tips are being timed.
            Host.Find<SceneLoader>("SceneLoader").MinSeconds = 100;
            Text tips = Host.Find<Text>("TextTips");
            Transform spinner = Host.Find<Transform>("Progress");
            string last = tips.text;
            // Twelve rounds of 4.9 s unchanged and then 0.1 s changed pin each change to the
            // five-second mark, and each round also checks that the new tip differs from the one
            // before.
            for (int i = 0; i < 12; i++)
            {
                Play.More("wait 4.9");
                Assert.Equal(last, tips.text);
                Play.More("wait 0.1");
                Assert.NotEqual(last, tips.text);
                last = tips.text;
            }
            float turned = spinner.localRotation.eulerAngles.z;
            Play.More("wait 0.04");
            // In 0.04 s the spinner is expected to turn 5 degrees back: from 90, (90 + 355) % 360
            // gives 85, and the modulo wraps 0 to 355.
            Assert.Equal((turned + 355) % 360, spinner.localRotation.eulerAngles.z, 1);
        }

        [Fact]
        public void LoaderStaysMinSecondsAfterTheSceneIsReady()
        {
            // Main is ready after 1.5 s; the loader then keeps 3 s more.
            Play.Run("wait 3.6");
            // At 3.6 s the loader is still within its 3 s after the 1.5 s ready point; at 4.7 s it
            // is past the 4.5 s end.
            Assert.True(Play.Active("SceneLoader"));
            Play.More("wait 1.1");
            Assert.False(Play.Active("SceneLoader"));
        }

        [Fact]
        public void MainMenuOpensSubMenuScenesAndQuits()
        {
            Play.Run("wait 5", "click Game", "wait 0.1");
            Assert.True(Play.Active("SubMenu"));
            Assert.False(Play.Active("MainMenu"));
            Assert.False(Play.Active("Online"));
            Play.More("click SubBack");
            Assert.True(Play.Active("MainMenu"));
            Assert.False(Play.Active("SubMenu"));
            Play.More("click AR", "wait 0.1");
            Assert.True(Play.Active("VRModeCanvas"));
            Play.More("wait 3");
            Assert.True(Play.Active("ARScene"));
            // Play.Run resets the statics and starts a new host, so this run and the next one
            // begin at the loader, not in the AR scene.
            Play.Run("wait 5", "click Snoop", "wait 0.1");
            Assert.True(Play.Active("SnoopScene"));
            // Escape on the main menu asks the host to quit, and the call is read back from the
            // console output that Play captures.
            string output = Play.Run("wait 5", "key Escape");
            Assert.Contains("host: quitUnity()", output);
            Assert.True(Engine.HasQuit);
        }

        [Fact]
        public void SourceListsPageTagAndSwitch()
        {
            // getSdcardVideos gives the Local source one entry to switch to.
            Play.Run(Videos, "set getSdcardVideos Videos/film.png;Mine;Videos/Walk.mp4", "wait 5", "click Vedio", "wait 0.1");
            string page = Host.Show();
            // Carriage returns are dropped so the nested layout text from Host.Show matches
            // whatever line endings it uses.
            Assert.Contains("Cell0 button Normal\n      Figure sprite Videos/film.png\n      Tag sprite 3D", page.Replace("\r", ""));
            Assert.Contains("Tag sprite PMO", page);
            Assert.Contains("Cell5", page);
            Assert.Contains("Prev button disabled", page);
            Assert.Contains("Next button Normal", page);
            // The sprite of the first Figure on the online page; after the switch to Local it is
            // expected to compare equal to null.
            Sprite first = Host.Find<Image>("Figure").sprite;
            Play.More("click Next", "wait 0.1");
            page = Host.Show();
            Assert.Contains("Cell0", page);
            Assert.DoesNotContain("Cell1", page);
            Assert.Contains("Prev button Normal", page);
            Assert.Contains("Next button disabled", page);
            Play.More("click Local", "wait 0.1");
            Assert.True(first == null);
            Assert.Contains("Online button Normal", Host.Show());
            Assert.Contains("Local button disabled", Host.Show());
            // Reopened after a local list, the menu can switch to local again.
            Play.More("click SubBack", "click Vedio");
            Assert.Contains("Local button Normal", Host.Show());
            Play.More("click SubBack", "click Cinema", "wait 0.1");
            // Cinema lists Cell0 to Cell4, five of the seven entries, and none of them carries the
            // 3D tag.
            Assert.DoesNotContain("Tag sprite 3D", Host.Show());
            Assert.Contains("Cell4", Host.Show());
            Assert.DoesNotContain("Cell5", Host.Show());
            // An empty list has no page to go to.
            Play.More("click SubBack", "click Game", "wait 0.1");
            Assert.DoesNotContain("Cell0", Host.Show());
            Assert.Contains("Prev button disabled", Host.Show());
            Assert.Contains("Next button disabled", Host.Show());
        }

        [Fact]
        public void CellsOpenTheirSceneOrLaunchTheGame()
        {
            // A game cell asks the host to launch the package named in its entry rather than
            // opening a scene.
            Assert.Contains("host: launchApp(com.racer)", Play.Run("set getGames x.png;Racer;com.racer", "wait 5", "click Game", "wait 0.1", "click Cell0"));
            string[] scenes = { "Movie3DScene", "MoviePMOScene", "MovieNormalScene" };
            for (int i = 0; i < 3; i++)
            {
                // Cells 0 to 2 hold the SBS_, PMO_ and plain paths, which open the 3D, PMO and
                // normal movie scenes in that order behind the VR loader.
                Play.Run(Videos, "wait 5", "click Vedio", "wait 0.1", "click Cell" + i, "wait 0.1");
                Assert.True(Play.Active("VRModeCanvas"));
                Assert.True(Play.Active(scenes[i]));
            }
            Play.Run(Videos, "wait 5", "click Cinema", "wait 0.1", "click Cell0", "wait 0.1");
            Assert.True(Play.Active("CinemaScene"));
        }

        [Fact]
        public void RecenterCountsDownThenResetsTheView()
        {
            // Look takes yaw and then pitch, as Head reads them back: 30 in y and 10 in x.
            Play.Run("wait 5", "look 30 10", "wait 0.1");
            Assert.Equal(30, Head().y, 1);
            Assert.Equal(10, Head().x, 1);
            Play.More("click Recenter");
            Assert.False(Play.Active("MainMenu"));
            // Recenter hides the main menu and counts 3, 2, 1 at one-second steps; 1.1 s after the
            // last step it removes itself and the menu returns.
            Assert.Equal("3", Host.Find<TextMesh>("CountDown").text);
            Play.More("wait 1");
            Assert.Equal("2", Host.Find<TextMesh>("CountDown").text);
            Play.More("wait 1");
            Assert.Equal("1", Host.Find<TextMesh>("CountDown").text);
            Play.More("wait 1.1");
            Assert.True(Play.Active("MainMenu"));
            Assert.Null(Host.Find<Recenter>("Recenter"));
            Assert.Equal(Quaternion.identity.ToString(), Object.FindObjectsOfType<MainScene>()[0].transform.localRotation.ToString());
            // After recentering at yaw 30 and pitch 10, a look at 30 and 20 reads 0 and 10, so the
            // view now follows the change since the recenter.
            Play.More("look 30 20", "wait 0.1");
            Assert.Equal(10, Head().x, 1);
            Assert.Equal(0, Head().y, 1);
        }

        [Fact]
        public void GazeFillsTheRingAndClicksUnlessLookedAway()
        {
            // Yaw -50 lands on Vedio; by 3.1 s the ring shows and the button is pressed, and
            // within 0.4 s more the gaze clicks it.
            Play.Run("wait 5", "look -50 0", "wait 3.1");
            Assert.True(Play.Active("MainMenu"));
            Assert.True(Host.Find<Renderer>("Ring").enabled);
            Assert.Equal("Pressed", Host.Find<Button>("Vedio").state);
            Play.More("wait 0.4");
            Assert.True(Play.Active("SubMenu"));

            // Looking away after 2 s clears the ring and the pressed state, and no click follows
            // even three seconds later.
            Play.Run("wait 5", "look -50 0", "wait 2", "look 0 0", "wait 0.1");
            Assert.False(Host.Find<Renderer>("Ring").enabled);
            Assert.Equal("Normal", Host.Find<Button>("Vedio").state);
            Play.More("wait 3");
            Assert.True(Play.Active("MainMenu"));
            Assert.False(Play.Active("SubMenu"));

            // Straight from one button onto the next, the fill starts anew for the new one.
            Play.More("look -50 0", "wait 2", "look -30 0", "wait 2");
            Assert.Equal("Normal", Host.Find<Button>("Vedio").state);
            Assert.Equal("Pressed", Host.Find<Button>("Cinema").state);
            // Four seconds of gaze in all, but only two of them on Cinema, is not enough for a
            // click; 1.5 s more on Cinema is.
            Assert.False(Play.Active("SubMenu"));
            Play.More("wait 1.5");
            Assert.True(Play.Active("SubMenu"));
        }

        /// <summary>
        /// Builds a PMO scene with head tracking and the rect limit on, inside a test scene that
        /// Play.Scene loads in a fresh player.
        /// </summary>
        private static MoviePMOScene LimitedScene()
        {
            MoviePMOScene scene = null;
            Play.Scene(() =>
            {
                scene = new GameObject("Limited").AddComponent<MoviePMOScene>();
                scene.EnableHeadTrack = true;
                scene.EnableRectLimite = true;
            });
            return scene;
        }

        [Fact]
        public void RectLimitSnapsToTheNearerEdgeAndTurnsBackAtOnce()
        {
            MoviePMOScene scene = LimitedScene();
            Host.Look(43, 0);
            Host.Wait(0.1f);
            // Yaw 43 is held at 40 and the 3 past the edge is not kept, so turning back to 33
            // moves at once to 30; 60 is held at 40 again.
            Assert.Equal(40, scene.transform.localRotation.eulerAngles.y, 1);
            Host.Look(33, 0);
            Host.Wait(0.1f);
            Assert.Equal(30, scene.transform.localRotation.eulerAngles.y, 1);
            Host.Look(60, 0);
            Host.Wait(0.1f);
            Assert.Equal(40, scene.transform.localRotation.eulerAngles.y, 1);

            scene = LimitedScene();
            Host.Look(0, -60);
            Host.Wait(0.1f);
            // Pitch -60 is held at -40, read as 320; turning back 10 to -50 gives -30, read as
            // 330.
            Assert.Equal(320, scene.transform.localRotation.eulerAngles.x, 1);
            Host.Look(0, -50);
            Host.Wait(0.1f);
            Assert.Equal(330, scene.transform.localRotation.eulerAngles.x, 1);
        }

        [Fact]
        public void CameraHeadTrackingFollowsTheGyroWithinItsZone()
        {
            CalmeZoHeadTracking tracking = null;
            Play.Scene(() => tracking = new GameObject("Camera").AddComponent<CalmeZoHeadTracking>());
            // With IsInverse off, the camera's yaw follows the look directly: 25 gives 25.
            tracking.IsInverse = false;
            Host.Look(25, 0);
            Host.Wait(0.1f);
            Assert.Equal(25, tracking.transform.localRotation.eulerAngles.y, 1);
            tracking.RectAble = true;
            // After ResetView with RectAble on, a look at 125, which is 100 past the yaw at the
            // reset, ends at 40.
            tracking.ResetView();
            Host.Wait(0.1f);
            Host.Look(25 + 100, 0);
            Host.Wait(0.1f);
            Assert.Equal(40, tracking.transform.localRotation.eulerAngles.y, 1);
        }
    }
}
