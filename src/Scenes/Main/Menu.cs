/*
 * Shows the main menu panel, which lists videos, cinema sources or games in a DataPager and opens
 * whichever entry the user picks. Show sets the mode. It arranges the online and local toggle
 * buttons and the back button, and it fills the pager from InteropServicesProxy with a tag-sprite
 * callback for each cell. OnCellSelected then sends the picked entry by the stored mode: games
 * open through the proxy, and movies load the cinema or video scene. Start has to subscribe to the
 * pager before any selection can arrive. For movie modes, the online and local click handlers swap
 * the listed source set.
 */
using System.IO;
using CalmeZo.Daos.InteropServices;
using CalmeZo.Main.Mutual.Cursor;
using CalmeZo.Models;
using CalmeZo.Scenes.Main;
using CalmeZo.Systems.Vedio;
using UnityEngine;

namespace CalmeZo.Scenes.Main
{
    public class Menu : MonoBehaviour
    {
        public DataPager dataPager;
        public SKUIButton backButton;

        public SKUIButton onlineButton;
        public SKUIButton localButton;

        public Sprite Movie3DSprite;
        public Sprite MoviePMOSprite;
        public Sprite NormalSprite;

        #region DataPager

        /// <summary>
        /// Holds the enum's default 0 until Show runs. No case in OnCellSelected matches 0, so a
        /// selection made before Show does nothing.
        /// </summary>
        private MenuType currentType;

        public enum MenuType
        {
            Vedio = 1,
            Cenima = 2,
            Game = 3
        }

        #endregion

        private void Start()
        {
            // This subscription is the only route from a pager selection to a scene load or a game
            // launch.
            dataPager.OnCellSelected += OnCellSelected;
        }

        private void OnCellSelected(SourceInfo info)
        {
            // Local and online entries are handled the same way here, because only the mode
            // decides the target. A local cinema file still goes to LoadCinema.
            switch (currentType)
            {
                case MenuType.Game:
                    InteropServicesProxy.Instance.openGame(info.File);
                    break;
                case MenuType.Cenima:
                    SceneLoader.LoadCinema(info.File);
                    break;
                case MenuType.Vedio:
                    SceneLoader.LoadVideo(info.File);
                    break;
            }
        }

        public void Show(MenuType type)
        {
            gameObject.SetActive(true);
            var rect = backButton.GetComponent<RectTransform>();
            switch (type)
            {
                case MenuType.Vedio:
                case MenuType.Cenima:
                    onlineButton.Show();
                    localButton.Show();
                    // The disabled toggle marks the list on screen. Movie modes always open on the
                    // online list, so Online starts disabled and Local enabled.
                    onlineButton.SetEable(false);
                    localButton.SetEable(true);
                    // Back button
                    rect.anchorMin = new Vector2(0f, 0.5f);
                    rect.anchorMax = new Vector2(0.3f, 0.5f);

                    // DataPager
                    dataPager.SetCellAspectRatio(0.7142857f);
                    // Movie cells use ratio 0.7142857 and game cells use 1. Vedio reads
                    // SourceType.Video, and Cenima reads SourceType.Cenima.
                    dataPager.Show(InteropServicesProxy.Instance.getSources((type == MenuType.Vedio ? SourceType.Video : SourceType.Cenima)).ToArray(), OnDataPagerMovieCellSetTag);
                    break;
                case MenuType.Game:
                    onlineButton.Hide();
                    localButton.Hide();

                    // Back button
                    rect.anchorMin = new Vector2(0.35f, 0.5f);
                    rect.anchorMax = new Vector2(0.65f, 0.5f);

                    // DataPager
                    dataPager.SetCellAspectRatio(1f);
                    dataPager.Show(InteropServicesProxy.Instance.getSources(SourceType.Game).ToArray(), OnDataPagerGameCellSetTag);
                    break;
            }
            // Set only after the pager is filled. OnCellSelected and the toggle handlers read this
            // value to choose scene loads and source types.
            this.currentType = type;
        }

        private Sprite OnDataPagerMovieCellSetTag(SourceInfo info)
        {
            var format = new VedioFormart(info.File);
            // The 3D check comes before the PMO check, the same order SceneLoader.LoadVideo uses.
            // A file that passes both checks gets the 3D sprite and loads the 3D scene.
            return format.Is3DVedio() ? Movie3DSprite : (format.IsPMOVedio() ? MoviePMOSprite : NormalSprite);
        }

        private Sprite OnDataPagerGameCellSetTag(SourceInfo info)
        {
            return NormalSprite;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnOnlineButtonClick()
        {
            // Any mode other than Cenima lists SourceType.Video. The toggle buttons are hidden in
            // Game mode, so only the two movie modes reach this.
            dataPager.Show(
                InteropServicesProxy.Instance.getSources((currentType == MenuType.Cenima ? SourceType.Cenima : SourceType.Video))
                .ToArray(), OnDataPagerMovieCellSetTag);
            onlineButton.SetEable(false);
            localButton.SetEable(true);
        }

        public void OnLocalButtonClick()
        {
            // Swaps to the local list (LocalCenima or LocalVideo) and flips the toggle states, so
            // Online becomes the clickable button.
            dataPager.Show(
                InteropServicesProxy.Instance.getSources((currentType == MenuType.Cenima ? SourceType.LocalCenima : SourceType.LocalVideo))
                .ToArray(), OnDataPagerMovieCellSetTag);
            localButton.SetEable(false);
            onlineButton.SetEable(true);
        }
    }
}
