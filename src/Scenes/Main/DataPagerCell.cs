using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace CalmeZo.Scenes.Main {
	/// <summary>
	/// One paged item: a background image loaded from a path and an optional tag sprite.
	/// </summary>
	public class DataPagerCell : MonoBehaviour {
		public Image BackgroundImage;
		public Image TagBackgroundImage;
		
		/// <summary>
		/// The tag object.
		/// </summary>
		public object TagObject { get; set; }
		
		/// <summary>
		/// The sprite of the last load, destroyed with its texture when the next load replaces it.
		/// </summary>
		private Sprite loadedSprite;
		
		/// <summary>
		/// Sets the Tag Sprite
		/// </summary>
		/// <param name="tagSprite">Tag sprite.</param>
		public void SetTagSprite (Sprite tagSprite) {
			TagBackgroundImage.sprite = tagSprite;
		}
		
		/// <summary>
		/// Sets the aspect ratio.
		/// </summary>
		/// <param name="ratio">Ratio.</param>
		public void SetAspectRatio (float ratio) {
			GetComponent<AspectRatioFitter> ().aspectRatio = ratio;
		}
		
		/// <summary>
		/// Show the cell with image path.
		/// </summary>
		/// <param name="imagePath">Image path.</param>
		public void Show (string imagePath) {
			Show(imagePath, null);
		}
		
		/// <summary>
		/// Show the cell with image path and tag sprite
		/// </summary>
		/// <param name="imagePath">Image path.</param>
		/// <param name="tagSprite">Tag sprite.</param>
		public void Show (string imagePath, Sprite tagSprite) {
			gameObject.SetActive (true);
			// A load still running for the item shown before is stopped, so only this item's image is set.
			StopAllCoroutines ();
			StartCoroutine (InitBackgroundSprite(imagePath));
			// A null tag keeps the tag sprite from the item shown before.
			if (tagSprite != null) {
				SetTagSprite(tagSprite);
			}
		}
		
		/// <summary>
		/// Inits the bg image.
		/// </summary>
		/// <returns>The bg image.</returns>
		/// <param name="resource">Resource.</param>
		private IEnumerator InitBackgroundSprite(string url) {
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone && string.IsNullOrEmpty(www.error)){
				Texture2D texture = www.texture;
				if (loadedSprite != null) {
					Destroy(loadedSprite.texture);
					Destroy(loadedSprite);
				}
				// The sprite covers the whole texture with a centred pivot.
				BackgroundImage.sprite = loadedSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
			if (!string.IsNullOrEmpty(www.error)) {
				Debug.Log("submenu imgage error:" + www.error);
			}
			www.Dispose();
		}

		/// <summary>
		/// Hide This cell.
		/// </summary>
		public void Hide () {
			gameObject.SetActive (false);
		}
	}
}
