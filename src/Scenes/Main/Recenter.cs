/*
 * Shows a countdown on a TextMesh, from CountDownTime down to 1 at one-second steps. It then runs
 * the caller's callback and deactivates its own object.
 */
using System.Collections;
using UnityEngine;

namespace CalmeZo.Scenes.Main
{
    public class Recenter : MonoBehaviour
    {
        public TextMesh text;

        public int CountDownTime = 3;

        private IEnumerator DoCountDown(OnCountDownComplete callback)
        {
            for (int i = this.CountDownTime; i > 0; i--)
            {
                text.text = string.Empty + i;
                yield return new WaitForSeconds(1f);
            }
            callback();
            gameObject.SetActive(false);
            yield break;
        }


        public delegate void OnCountDownComplete();

        public void Show(OnCountDownComplete callback)
        {
            this.gameObject.SetActive(true);
            // StartCoroutine runs the coroutine up to its first yield straight away. When
            // CountDownTime is 0 or less, the callback fires inside Show and the object is
            // deactivated before Show returns.
            StartCoroutine(this.DoCountDown(callback));
        }
    }
}
