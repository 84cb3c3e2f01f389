/*
 * Checks the camera view scene and runs started with the editor command, using the same scripted
 * play as the menu tests. After the scripted steps, each test waits with Play.Until for the loader
 * to go. Play.Until runs at most 600 frames and then asserts that the loader has left.
 */
using CalmeZo.Example;
using CalmeZo.Scenes.Snoop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CalmeZo.Tests
{
    /// <summary>
    /// The camera view, and runs as in the editor.
    /// </summary>
    public class SnoopAndEditorTests
    {
        [Fact]
        public void SnoopShowsTheFirstCameraLetterboxedAndStopsItOnBack()
        {
            // Two cameras are registered; Snoop picks the first one, Back, and the test expects it
            // at 480 by 360 and 6 frames per second.
            Play.Run("camera Back", "camera Front", "wait 5", "click Snoop", "wait 0.2");
            Play.Until(() => !Play.Active("SceneLoader"));
            RawImage image = Host.Find<RawImage>("WebCamera");
            WebCamTexture camera = (WebCamTexture)image.texture;
            Assert.Equal("Back", camera.name);
            Assert.Equal(480, camera.width);
            Assert.Equal(360, camera.height);
            Assert.Equal(6, camera.requestedFPS);
            Assert.True(camera.isPlaying);
            RectTransform rect = (RectTransform)image.transform;
            // The image is letterboxed to the middle of its canvas, from 0.222 to 0.778 of the
            // height; the canvas is 40 high and 40 × 1920 / 1080 / 2, about 35.56, wide.
            Assert.Equal(0.222f, rect.anchorMin.y, 3);
            Assert.Equal(0.778f, rect.anchorMax.y, 3);
            RectTransform canvas = Host.Find<SKCanvas>("Canvas").GetComponent<RectTransform>();
            Assert.Equal(40f, canvas.sizeDelta.y, 2);
            Assert.Equal(40f * 1920 / 1080 / 2, canvas.sizeDelta.x, 2);
            // Escape leaves the scene and stops the camera.
            Play.More("key Escape");
            Assert.False(camera.isPlaying);
        }

        [Fact]
        public void SnoopWithoutPermissionStillLeavesTheLoader()
        {
            // deny refuses camera access, so no texture is set, yet the loader still goes.
            Play.Run("camera Back", "deny", "wait 5", "click Snoop", "wait 0.2");
            Play.Until(() => !Play.Active("SceneLoader"));
            Assert.Null(Host.Find<RawImage>("WebCamera").texture);
        }

        [Fact]
        public void EditorRunsItsOwnCommandGroupsAndSources()
        {
            // Under editor the loader gives way to a single canvas, and track 1 then adds one
            // child under the object named 1.
            Play.Run("editor", "wait 0.2");
            Play.Until(() => !Play.Active("SceneLoader"));
            Assert.True(Play.Active("SingleCanvas"));
            Assert.True(Play.Active("8"));
            Assert.True(Play.Active("29"));
            Assert.False(Play.Active("6"));
            Play.More("track 1", "wait 0.1");
            Assert.Equal(1, Host.Find<Transform>("1").childCount);

            // The editor lists have their own sources: Vedio reaches Cell2 as its last cell after
            // two pages. Cinema and Game reach Cell5 on their second page with Next disabled, and
            // a game cell leaves the sub menu open.
            Play.More("key Escape", "wait 5", "click Vedio", "wait 0.1", "click Next", "click Next");
            Assert.True(Play.Active("Cell2"));
            Assert.False(Play.Active("Cell3"));
            Play.More("click SubBack", "click Cinema", "click Next");
            Assert.True(Play.Active("Cell5"));
            Assert.False(Host.Find<Button>("Next").interactable);
            Play.More("click SubBack", "click Game", "click Next");
            Assert.True(Play.Active("Cell5"));
            Assert.False(Host.Find<Button>("Next").interactable);
            Play.More("click Cell0", "wait 0.2");
            Assert.True(Play.Active("SubMenu"));

            Play.More("click SubBack", "click Cinema", "click Cell0", "wait 1");
            Assert.Equal("FBX", Host.Find<Transform>("Housemaid").GetChild(0).name);
        }
    }
}
