/*
 * Checks how videos open and play: the VIDEO startup command, the flat, side-by-side and panoramic
 * players, and the cinema with its seated mate, lighting and ads. It also checks how VedioFormart
 * tells file kinds apart. Most tests go through Open, which plays a fresh run up to a clicked list
 * cell while the loader still shows. Open returns the player, so later steps can wait for the
 * loader to leave and then watch the playing state, path and position.
 */
using CalmeZo.Example;
using CalmeZo.Scenes.Cinema;
using CalmeZo.Scenes.Video;
using CalmeZo.Systems.Vedio;
using SPlugins.MovieTexture;
using UnityEngine;
using Xunit;

namespace CalmeZo.Tests
{
    /// <summary>
    /// The VIDEO command, the video players and the cinema.
    /// </summary>
    public class VideoTests
    {
        /// <summary>
        /// Four entries in figure;title;path form; the last path names a file that the
        /// missing-video test expects not to be found.
        /// </summary>
        private const string Videos = "set getVideos Videos/film.png;Fly;Videos/SBS_Fly.mp4|Videos/film.png;Sea;Videos/PMO_Sea.mp4|Videos/film.png;Walk;Videos/Walk.mp4|Videos/film.png;Lost;Videos/Lost.mp4";

        /// <summary>
        /// From the main menu, the video list's cell opened; the loader still shows.
        /// </summary>
        private static T Open<T>(string menu, int cell, string actor = "") where T : AbstractMovieTextureComponent
        {
            Play.Run(Videos, "set getCinemaActor " + actor, "wait 5", "click " + menu, "wait 0.1", "click Cell" + cell, "wait 1");
            Assert.True(Play.Active("SceneLoader"));
            // The player is looked up on the object named Screen, falling back to Sphere when
            // Screen has no T.
            return Host.Find<T>("Screen") ?? Host.Find<T>("Sphere");
        }

        [Fact]
        public void VideoCommandOpensSceneByFileKind()
        {
            string[] files = { "Videos/SBS_Fly.mp4", "Videos/PMO_Sea.mp4", "Videos/Walk.mp4" };
            string[] scenes = { "Movie3DScene", "MoviePMOScene", "CinemaScene" };
            for (int i = 0; i < 3; i++)
            {
                // VIDEO|x|path skips the menu and picks the scene by file name; a plain name opens
                // the cinema here, not the normal movie scene the list opens.
                Play.Run("set getCommandStr VIDEO|x|" + files[i], "wait 0.2");
                Assert.True(Play.Active(scenes[i]));
                Assert.True(Play.Active("NormalModeCanvas"));
                Assert.Equal(files[i], VedioPathAccessor.Instance.Path);
            }
        }

        [Fact]
        public void FlatVideoPlaysWithItsControlMenuAndStopsOnBack()
        {
            SKNormalMovieTexture movie = Open<SKNormalMovieTexture>("Vedio", 2);
            // The flat player waits for the loader to leave before it starts.
            Assert.False(movie.IsPlaying);
            Play.Until(() => !Play.Active("SceneLoader"));
            Assert.True(movie.IsPlaying);
            Assert.Equal("Videos/Walk.mp4", movie.Path);
            Assert.True(Play.Active("Pause"));
            Assert.False(Play.Active("Play"));
            // The control menu hides between 2.9 and 3.1 s after the loader goes, leaving Shelter;
            // a click on Screen brings it back.
            Play.More("wait 2.9");
            Assert.True(Play.Active("ControlMenu"));
            Play.More("wait 0.2");
            Assert.False(Play.Active("ControlMenu"));
            Assert.True(Play.Active("Shelter"));
            Play.More("click Screen");
            Assert.True(Play.Active("ControlMenu"));
            Play.More("click Pause");
            Assert.False(movie.IsPlaying);
            Assert.True(Play.Active("Play"));
            Play.More("click Play");
            Assert.True(movie.IsPlaying);
            // pause acts as the app pausing: playback stops and the Play button shows, as with the
            // Pause button.
            Play.More("pause");
            Assert.False(movie.IsPlaying);
            Assert.True(Play.Active("Play"));
            // Escape stops the film, rewinds it to 0 and shows the VR loader, which gives way to
            // the main menu within five seconds.
            Play.More("click Play", "wait 1", "key Escape");
            Assert.True(Play.Active("VRModeCanvas"));
            Assert.False(movie.IsPlaying);
            Assert.Equal(0, movie.GetCurrentPosition());
            Play.More("wait 5");
            Assert.True(Play.Active("MainMenu"));
        }

        [Fact]
        public void MissingVideoLogsAndLeavesTheLoader()
        {
            // Lost.mp4 fails to open: the error is logged to the captured output, yet the loader
            // leaves and the player stays stopped.
            string output = Play.Run(Videos, "wait 5", "click Vedio", "wait 0.1", "click Cell3", "wait 5");
            SKNormalMovieTexture movie = Host.Find<SKNormalMovieTexture>("Screen");
            Assert.Contains("Error: Result:FileNotFound - no such file: Videos/Lost.mp4", output);
            Assert.False(Play.Active("SceneLoader"));
            Assert.False(movie.IsPlaying);
        }

        [Fact]
        public void SideBySideVideoPlaysOnItsDoubleWidthScreen()
        {
            SK3DMovieTexture movie = Open<SK3DMovieTexture>("Vedio", 0);
            // x is 4 × 1920 / 1080, about 7.11, and z is half of 0.75 of that, about 2.67.
            Assert.Equal(4f * 1920 / 1080, movie.transform.localScale.x, 2);
            Assert.Equal(4f * 1920 / 1080 * 0.75f / 2, movie.transform.localScale.z, 2);
            Play.Until(() => !Play.Active("SceneLoader"));
            Assert.True(movie.IsPlaying);
            Play.More("wait 3.1");
            Assert.True(Play.Active("Shelter"));
            Play.More("pause");
            Assert.False(movie.IsPlaying);
            Play.More("click Screen", "click Play");
            Assert.True(movie.IsPlaying);
            Play.More("key Escape");
            Assert.False(movie.IsPlaying);
        }

        [Fact]
        public void PanoramicVideoLoopsWithoutMenuAndPausesWithTheApp()
        {
            SKPMOMovieTexture movie = Open<SKPMOMovieTexture>("Vedio", 1);
            Play.Until(() => !Play.Active("SceneLoader"));
            Assert.True(movie.IsPlaying);
            Assert.True(movie.Looping);
            Assert.False(Play.Active("ControlMenu"));
            // The app pausing keeps the position where playback stopped; only Escape rewinds it to
            // 0.
            Play.More("wait 1", "pause");
            Assert.False(movie.IsPlaying);
            Assert.NotEqual(0, movie.GetCurrentPosition());
            Play.More("key Escape");
            Assert.Equal(0, movie.GetCurrentPosition());
        }

        [Fact]
        public void CinemaSeatsTheFilmMatePlaysDimsAndResumesAfterAds()
        {
            // The actor bundle replaces the default mate with an FBX child under Housemaid,
            // already playing Sit while the loader shows.
            SKCinemaMovieTexture movie = Open<SKCinemaMovieTexture>("Cinema", 0, "Chumly/MATE.assetbundle");
            Transform housemaid = Host.Find<Transform>("Housemaid");
            Assert.Equal(1, housemaid.childCount);
            Assert.Equal("FBX", housemaid.GetChild(0).name);
            Assert.Equal("Sit", housemaid.GetChild(0).GetComponent<Animation>().playingClip);
            Play.Until(() => !Play.Active("SceneLoader"));
            Assert.True(movie.IsPlaying);
            Light light = Host.Find<Light>("CinemaLight");
            Assert.Equal(1f, light.intensity);
            Play.More("wait 3.5");
            Assert.False(Play.Active("ControlMenu"));
            // About 3.5 s in, the menu hides and the light fades to 0, with the range allowing
            // 0.21 of overshoot; a click on Screen raises it back to 1 within a second.
            Assert.InRange(light.intensity, -0.21f, 0f);
            Play.More("click Screen", "wait 1");
            Assert.InRange(light.intensity, 1f, 1.21f);

            // Ads play from StreamingAssets. Back returns to the film, and the position is
            // expected within 1000 of where it was before the first ad, so the film resumes
            // instead of restarting.
            int position = movie.GetCurrentPosition();
            Play.More("click AdLeft", "wait 1");
            Assert.EndsWith("/StreamingAssets/AD01.mp4", movie.Path);
            Assert.True(movie.IsPlaying);
            Play.More("click AdRight", "wait 1");
            Assert.EndsWith("/StreamingAssets/AD02.mp4", movie.Path);
            Play.More("click Back", "wait 0.5");
            Assert.Equal("Videos/Walk.mp4", movie.Path);
            Assert.True(movie.IsPlaying);
            Assert.InRange(movie.GetCurrentPosition(), position, position + 1000);
            Play.More("click Door", "wait 5");
            Assert.True(Play.Active("MainMenu"));
        }

        [Fact]
        public void CinemaKeepsTheDefaultMateWithoutABundle()
        {
            Open<SKCinemaMovieTexture>("Cinema", 0);
            // With no bundle, or with one that does not load, the Default mate stays.
            Assert.True(Play.Active("Default"));
            Open<SKCinemaMovieTexture>("Cinema", 0, "Chumly/NOBODY.assetbundle");
            Assert.True(Play.Active("Default"));
        }

        [Fact]
        public void VedioFormartTellsKindsByCaseSensitiveMarkers()
        {
            // SBS anywhere in the path marks 3D and PMO_ marks panoramic; lower-case markers match
            // neither, so sbs_pmo_x counts as normal.
            Assert.True(new VedioFormart("/sd/a_SBS_b.mp4").Is3DVedio());
            Assert.False(new VedioFormart("/sd/a_SBS_b.mp4").IsPMOVedio());
            Assert.True(new VedioFormart("PMO_x").IsPMOVedio());
            Assert.False(new VedioFormart("PMO_x").IsNormalVedio());
            Assert.False(new VedioFormart("sbs_pmo_x").Is3DVedio());
            Assert.False(new VedioFormart("sbs_pmo_x").IsPMOVedio());
            Assert.True(new VedioFormart("sbs_pmo_x").IsNormalVedio());
        }
    }
}
