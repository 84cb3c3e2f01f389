using UnityEngine;
using System.Collections;
using CalmeZo.Main.Mutual.Cursor;
using CalmeZo.Systems.Vedio;
using SPlugins.MovieTexture;

namespace CalmeZo.Scenes.Cinema {
	/// <summary>
	/// SK cinema movie texture.
	/// Attribute name is as the same as its GameObject.
	/// </summary>
	public class SKCinemaMovieTexture : SPluginsMovieTexture, SKScene.ISceneReadyChecker {
		public GameObject Shelter;
		public GameObject ControlMenu;
		public SKUIButton PlayButton;
		public SKUIButton PauseButton;
		public SKUIButton BackButton;
		public CinemaLight Light;
		/// <summary>
		/// Gets or sets a value indicating whether this instance is ready.
		/// </summary>
		/// <value><c>true</c> if this instance is ready; otherwise, <c>false</c>.</value>
		public bool IsReady { get; set; }
		
		/// <summary>
		/// The movie current position.
		/// </summary>
		/// <value>The movie current position.</value>
		private int movieCurrentPosition;
		
		/// <summary>
		/// Is playing AD.
		/// </summary>
		private bool isPlayingAd;
		
		/// <summary>
		/// ADs resource path.
		/// </summary>
		private string adName;
		
		private bool IsMovieLoad;
		
		/// <summary>
		/// Raises the scene ready event.
		/// </summary>
		public void OnSceneReady () {
			// If the movie loaded before the scene was ready, playback starts here instead of in
			// the load callback.
			if (IsMovieLoad) {
				SwithPlayPause (false);
				SetLooping (true);
				Play (HandleOnPlayCompleted);
				SKScene.Current.ResetView ();
				StartCoroutine (HideControlMenuOnPlay());
			}
		}
		
		/// <summary>
		/// init data.
		/// </summary>
		private void Start () {
			SKScene.Current.AddSceneReadyChecker (this);
			SetVolume (1f);
			LoadAsyncAtAbsolutePath (VedioPathAccessor.Instance.Path, HandleOnLoadCompleted);
		}
		
		/// <summary>
		/// Handles both the first load and the reload after an ad; a ready scene seeks back to the
		/// stored position.
		/// </summary>
		private void HandleOnLoadCompleted(AbstractMovieTextureComponent.ResultType resultType, string resultDescription) {
			if (resultType == AbstractMovieTextureComponent.ResultType.Success) {
				if (IsReady) {
					SwithPlayPause(false);
					SeekTo(movieCurrentPosition);
					Play(HandleOnPlayCompleted);
				}else{
					IsMovieLoad = true;
				}
			}else{
				Debug.LogError(string.Format("Result:{0} - {1}", resultType.ToString(), resultDescription));
			}
			// Ready is set even when loading fails so the scene ready check can finish.
			IsReady = true;
		}
		
		private void HandleOnPlayCompleted(AbstractMovieTextureComponent.CompletedType completedType) {
			// The movie pauses at its end and the play button is shown again.
			if (completedType == AbstractMovieTextureComponent.CompletedType.Normal) {
				Pause();
				SwithPlayPause(true);
			}
		}
		
		private IEnumerator HideControlMenuOnPlay () {
			yield return new WaitForSeconds(3f);
			// This toggles the menu, so it hides it only if it is still shown after 3 seconds.
			OnSwitchControlMenu();
		}
		
		/// <summary>
		/// Ons the switch control menu.
		/// </summary>
		public void OnSwitchControlMenu () {
			if (ControlMenu.activeSelf) {
				Light.LightDown();
				Shelter.SetActive (true);
				ControlMenu.SetActive (false);
			} else {
				Light.LightUp();
				Shelter.SetActive (false);
				ControlMenu.SetActive (true);
			}
		}
		
		private void SwithPlayPause (bool isActivePlay) {
			if (isActivePlay) {
				PlayButton.Show ();
				PauseButton.Hide ();
			} else {
				PlayButton.Hide ();
				PauseButton.Show ();
			}
		}

		/// <summary>
		/// Ons the play control.
		/// </summary>
		public void OnPlay () {
			SwithPlayPause (false);
			Play (HandleOnPlayCompleted);
		}
		
		/// <summary>
		/// Ons the pause control.
		/// </summary>
		public void OnPause () {
			SwithPlayPause (true);
			Pause ();
		}
		
		/// <summary>
		/// Ons the back to control.
		/// </summary>
		public void OnBack () {
			// Leaving an ad clears its name so the same ad loads again next time, then reloads the
			// movie.
			BackButton.SetEable (false);
			isPlayingAd = false;
			adName = string.Empty;
			Stop ();
			LoadAsyncAtAbsolutePath (VedioPathAccessor.Instance.Path, HandleOnLoadCompleted);
		}
		
		/// <summary>
		/// Ons the play ad.
		/// </summary>
		/// <param name="adName">Ad name.</param>
		public void OnAd (string adName) {
			// The movie position is stored only on the first ad, so switching between ads keeps
			// the movie position.
			if (!isPlayingAd) {
				BackButton.SetEable (true);
				// store movie current position
				movieCurrentPosition = GetCurrentPosition ();
				Stop ();
			}
			// The same ad requested again is not reloaded.
			if (this.adName != adName) {
				this.adName = adName;
				Stop ();
				LoadAsync (adName, HandleOnLoadAdCompleted);
			}
			SKScene.Current.ResetView ();
			isPlayingAd = true;
		}
		
		private void HandleOnLoadAdCompleted(AbstractMovieTextureComponent.ResultType resultType, string resultDescription){
			if (resultType == AbstractMovieTextureComponent.ResultType.Success) {
				SwithPlayPause(false);
				Play(HandleOnPlayCompleted);
			}else{
				Debug.LogError(string.Format("Result:{0} - {1}", resultType.ToString(), resultDescription));
			}
		}

		/// <summary>
		/// Inspector disable.
		/// </summary>
		private void OnDisable () {
			Stop ();
		}
		
		/// <summary>
		/// Raises the application pause event.
		/// </summary>
		private void OnApplicationPause () {
			// The play button is shown so the user resumes by hand after the app returns.
			Pause ();
			SwithPlayPause(true);
		}
		
		/// <summary>
		/// Raises the application focus event.
		/// </summary>
		private void OnApplicationFocus(){
		}
	}
}
