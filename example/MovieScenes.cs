/*
 * Builds the movie scenes: normal, side-by-side, PMO and cinema. For the three scenes with a
 * screen, Movie adds the shared parts: a screen button, a hidden shelter, and a control menu
 * holding Back. It then adds the scene's movie texture component to the screen. Each builder hands
 * those parts to its texture and adds Play and Pause buttons, with Pause hidden. The cinema also
 * adds its light, ad buttons and door, and moves Back's click onto the movie.
 */
using CalmeZo.Main.Mutual.Cursor;
using CalmeZo.Scenes;
using CalmeZo.Scenes.Cinema;
using CalmeZo.Scenes.Video;
using UnityEngine;

namespace CalmeZo.Example
{
    /// <summary>
    /// The video scenes and the cinema.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// A movie scene's screen (a click on it toggles the menu), shelter, control menu with
        /// play, pause and back, and the objects a movie texture reads.
        /// </summary>
        private class MovieSet
        {
            public GameObject Shelter, ControlMenuParent, ControlMenu;
            public SKUIButton Screen, Back;
        }

        private static T Movie<T>(SKScene scene, out MovieSet set) where T : Component
        {
            scene.EnableHeadTrack = true;
            set = new MovieSet();
            // The screen gets no listener here; each caller adds its texture's OnSwitchControlMenu
            // once it holds the component.
            set.Screen = Button("Screen", scene.transform, 0, 0, null);
            set.Shelter = Make("Shelter", scene.transform, typeof(RectTransform));
            set.Shelter.SetActive(false);
            set.ControlMenuParent = Make("ControlMenuParent", scene.transform, typeof(RectTransform));
            set.ControlMenu = Make("ControlMenu", set.ControlMenuParent.transform);
            // Back calls the scene's OnPreScene unless a caller replaces this event, as Cinema
            // does.
            set.Back = Button("Back", set.ControlMenu.transform, 0, 30, scene.OnPreScene);
            // The texture component lives on the screen button's object, the same object whose
            // click toggles the menu.
            return set.Screen.gameObject.AddComponent<T>();
        }

        private static void Video()
        {
            MovieNormalScene scene = Make<MovieNormalScene>("MovieNormalScene", null);
            MovieSet s;
            SKNormalMovieTexture movie = Movie<SKNormalMovieTexture>(scene, out s);
            scene.MovieTexture = movie;
            s.Screen.onClick.AddListener(movie.OnSwitchControlMenu);
            movie.Shelter = s.Shelter;
            movie.ControlMenuParent = s.ControlMenuParent;
            movie.ControlMenu = s.ControlMenu;
            // Play at yaw -15 and Pause at yaw 15 share pitch 30 with Back at yaw 0, and only Play
            // starts active.
            movie.PlayButton = Button("Play", s.ControlMenu.transform, -15, 30, movie.OnPlay).gameObject;
            movie.PauseButton = Button("Pause", s.ControlMenu.transform, 15, 30, movie.OnPause).gameObject;
            movie.PauseButton.SetActive(false);
        }

        private static void SbsVideo()
        {
            Movie3DScene scene = Make<Movie3DScene>("Movie3DScene", null);
            MovieSet s;
            SK3DMovieTexture movie = Movie<SK3DMovieTexture>(scene, out s);
            s.Screen.onClick.AddListener(movie.OnSwitchControlMenu);
            movie.Shelter = s.Shelter;
            movie.ControlMenuParent = s.ControlMenuParent;
            movie.ControlMenu = s.ControlMenu;
            movie.PlayButton = Button("Play", s.ControlMenu.transform, -15, 30, movie.OnPlay).gameObject;
            movie.PauseButton = Button("Pause", s.ControlMenu.transform, 15, 30, movie.OnPause).gameObject;
            movie.PauseButton.SetActive(false);
        }

        private static void PmoVideo()
        {
            MoviePMOScene scene = Make<MoviePMOScene>("MoviePMOScene", null);
            scene.EnableHeadTrack = true;
            // The PMO scene has no screen or menu, only a Sphere carrying the movie texture.
            Make<SKPMOMovieTexture>("Sphere", scene.transform);
        }

        private static void Cinema()
        {
            CinemaScene scene = Make<CinemaScene>("CinemaScene", null);
            MovieSet s;
            SKCinemaMovieTexture movie = Movie<SKCinemaMovieTexture>(scene, out s);
            s.Screen.onClick.AddListener(movie.OnSwitchControlMenu);
            // The housemaid container holds one child, Default, which has a renderer.
            scene.HousemaidContainer = Make("Housemaid", scene.transform).transform;
            Make("Default", scene.HousemaidContainer, typeof(Renderer));
            movie.Shelter = s.Shelter;
            movie.ControlMenu = s.ControlMenu;
            movie.PlayButton = Button("Play", s.ControlMenu.transform, -15, 30, movie.OnPlay);
            movie.PauseButton = Button("Pause", s.ControlMenu.transform, 15, 30, movie.OnPause);
            movie.PauseButton.gameObject.SetActive(false);
            // A new event drops the OnPreScene listener that Movie added, so Back calls only
            // OnBack. Back also starts non-interactable with its collider off, and the movie holds
            // it as BackButton.
            s.Back.onClick = new UnityEngine.UI.Button.ButtonClickedEvent();
            s.Back.onClick.AddListener(movie.OnBack);
            s.Back.interactable = false;
            s.Back.GetComponent<BoxCollider>().enabled = false;
            movie.BackButton = s.Back;
            movie.Light = Make("CinemaLight", scene.transform, typeof(Light), typeof(CinemaLight)).GetComponent<CinemaLight>();
            // The light starts at intensity 1, which Show prints as "light 1.0".
            movie.Light.GetComponent<Light>().intensity = 1f;
            // The ad buttons stand at yaw -60 and 60, each passing its own file name to OnAd, and
            // Door stands behind the head at yaw 180.
            Button("AdLeft", scene.transform, -60, 0, () => movie.OnAd("AD01.mp4"));
            Button("AdRight", scene.transform, 60, 0, () => movie.OnAd("AD02.mp4"));
            Button("Door", scene.transform, 180, 0, scene.OnPreScene);
        }
    }
}
