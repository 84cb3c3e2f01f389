/*
 * Extends the UI Button so the gaze cursor can drive it. Tracing shows the pressed state, and
 * losing or selecting returns it to normal. A selection also unlocks the cursor and fires onClick.
 * Enabling or disabling the button also switches its BoxCollider, the object the cursor's raycast
 * hits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalmeZo.Main.Mutual.Cursor
{
	public class SKUIButton: Button
	{
		private BoxCollider _collider;
		
		/// <summary>
		/// Looked up lazily on first use. GetComponent runs again only while no BoxCollider has
		/// been found.
		/// </summary>
		private  BoxCollider boxCollider {
			get {
				if (_collider == null) {
					_collider=GetComponent<BoxCollider>();
				}
				return _collider;	
			}
		}
		
		/// <summary>
		/// Raises the cursor status changed event.
		/// </summary>
		public void OnCursorStatusChanged(UICursor cursor, UICursor.CursorStatus status){
			switch (status) {
				case UICursor.CursorStatus.OnTrace:
					DoStateTransition(SelectionState.Pressed, true);
					break;
				case UICursor.CursorStatus.OnLose:
					DoStateTransition(SelectionState.Normal, true);
					break;
				case UICursor.CursorStatus.OnSelect:
					DoStateTransition(SelectionState.Normal, true);
					// UICursor stopped its collision checks when the selection completed, so it
					// stays frozen until this Unlock resets its target and resumes them.
					cursor.Unlock();
					if(onClick!=null) onClick.Invoke();
					break;
			}
		}
		
		public void Show(){
			gameObject.SetActive(true);
		}
		
		public void Hide(){
			gameObject.SetActive(false);
		}
		
		public void SetEable(bool enabled){
			interactable = enabled;
			boxCollider.enabled = enabled;
		}
	}
}
