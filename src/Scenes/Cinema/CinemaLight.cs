using UnityEngine;
using System.Collections;

namespace CalmeZo.Scenes.Cinema {
	/// <summary>
	/// Cinema light.
	/// Attribute name is as the same as its GameObject.
	/// </summary>
	[RequireComponent(typeof(Light))]
	public class CinemaLight :MonoBehaviour {
		/// <summary>
		/// The intensity.
		/// </summary>
		private float _intensity;
		
		/// <summary>
		/// The light.
		/// </summary>
		private Light _light;
		
		/// <summary>
		/// The coroutine.
		/// </summary>
		private Coroutine _coroutine;
	
		/// <summary>
		/// Init light.
		/// </summary>
		private void Start () {
			// The start intensity is kept as the target for LightUp.
			_light = GetComponent<Light> ();
			_intensity = _light.intensity;
		}
		
		/// <summary>
		/// Lights the up...
		/// </summary>
		public void LightUp () {
			// Stops a running fade so up and down never fight over the intensity.
			if (_coroutine != null) {
				StopCoroutine(_coroutine);
			}
			_coroutine = StartCoroutine (_LightUp ());
		}
		
		/// <summary>
		/// Lights the down...
		/// </summary>
		public void LightDown () {
			if (_coroutine != null) {
				StopCoroutine(_coroutine);
			}
			_coroutine = StartCoroutine (_LightDown ());
		}
		
		/// <summary>
		/// Lights the up in coroutine.
		/// </summary>
		private IEnumerator _LightUp () {
			// Steps of 0.2 every 0.1 seconds, so a target of 1 takes about 0.5 seconds; the last
			// step can overshoot the start intensity.
			while (_light.intensity < _intensity) {
				_light.intensity += 0.2f;
				yield return new WaitForSeconds (0.1f);
			}
			_coroutine = null;
		}
		
		/// <summary>
		/// Lights the down in coroutine.
		/// </summary>
		private IEnumerator _LightDown () {
			// The last step can take the intensity below zero.
			while (_light.intensity > 0) {
				_light.intensity -= 0.2f;
				yield return new WaitForSeconds (0.1f);
			}
			_coroutine = null;
		}
	}
}
