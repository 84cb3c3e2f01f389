using UnityEngine;
using System.Collections;

namespace CalmeZo.Main.Mutual.Cursor
{
	[ExecuteInEditMode]
	public class UICursor:MonoBehaviour
	{
		/// <summary>
		/// Each Interval adds Step to the fill until it reaches Percent. From 0 that takes about
		/// 101 waits, each lasting at least one frame.
		/// </summary>
		private static float Step=0.01f;
		private static float Percent=1.01f;
		public float Interval=0.01f;
		public Transform RaycastOrigin;
		private GameObject cursorPoint;
		private  GameObject cursorCycle;
		private bool stopCheckCollisionFlag=false;
		private SKUIButton lastTarget;
		private bool stopRollCycleFlag=false;
		private float currentPercent;
		
		public enum CursorStatus{
			OnTrace=1,
			OnLose=2,
			OnSelect=3
		}
		
		private Vector3 RaycastDirection {
			get { return cursorPoint.transform.position - RaycastOrigin.position; }
		}
		
		// Use this for initialization
		void Start ()
		{
			// Requires child 0 to be the cursor point and child 1 to be the progress ring.
			cursorPoint = transform.GetChild (0).gameObject;
			cursorCycle = transform.GetChild (1).gameObject;
		}
		
		void Update ()
		{
			// A completed selection sets this flag, and only Unlock clears it.
			if (RaycastOrigin == null || stopCheckCollisionFlag)
				return;
			
			CheckCollision ();
		}
		
		void CheckCollision ()
		{
			RaycastHit hit;
			SKUIButton target; 
			
			//The point is hit to current collider.
			if (Physics.Raycast (RaycastOrigin.position, RaycastDirection, out hit) && (target=hit.collider.gameObject.GetComponent<SKUIButton>())!=null) {
				//If there is no last, turn ON status.
				if (lastTarget == null) {
					target.OnCursorStatusChanged (this, CursorStatus.OnTrace);
					lastTarget = target;
					ShowCursor ();
				} else if (lastTarget != target) {
					//Moving straight onto another button loses the last one and fills anew for this one.
					lastTarget.OnCursorStatusChanged (this, CursorStatus.OnLose);
					target.OnCursorStatusChanged (this, CursorStatus.OnTrace);
					lastTarget = target;
					SetCyclyPercent (0f);
				}
			} else {
				//If the lastest object is lost and there is none.
				if (lastTarget != null) {
					// Hiding sets the stop flag, so the running fill ends without selecting.
					HideCursor ();
					lastTarget.OnCursorStatusChanged (this, CursorStatus.OnLose);
					lastTarget=null;
				}
			}
		}
		
		/// <summary>
		/// Unlock cursor to begin check new frames.
		/// </summary>
		public  void Unlock () {
			HideCursor ();
			lastTarget = null;
			stopCheckCollisionFlag = false;
		}
		
		private void HideCursor ()
		{
			stopRollCycleFlag = true;
			cursorCycle.renderer.enabled = false;
		}
		
		private void ShowCursor ()
		{
			//Initialize percent.
			SetCyclyPercent(0f);
			cursorPoint.renderer.enabled = true;
			cursorCycle.renderer.enabled = true;
			stopRollCycleFlag = false;
			StartCoroutine (RollCycle ());
		}
		private IEnumerator RollCycle ()
		{
			while (currentPercent< Percent && !stopRollCycleFlag) {
				yield return new WaitForSeconds (Interval);
				SetCyclyPercent (currentPercent+Step);
			}
			// Selection fires only when the fill completes without being interrupted. Checking
			// stops first, and the button's Unlock call restarts it.
			if (!stopRollCycleFlag) {
				stopCheckCollisionFlag = true;
				lastTarget.OnCursorStatusChanged (this, CursorStatus.OnSelect);
			}
		}
		private void SetCyclyPercent(float percent){
			currentPercent = percent;
			// The cursor ring's material must expose a "_Progress" float.
			cursorCycle.renderer.material.SetFloat ("_Progress",percent);
		}
	}
}
