/*
 * Host hooks: a per-frame delegate that Chumly subscribes to with +=, plus coroutine start and
 * stop.
 */
using UnityEngine;
using System.Collections;

namespace CalmeZo.Systems
{
    public interface IContext
    {
        MonoBehaviourLifeCycleHandler OnUpdate
        {
            get;
            set;
        }
        Coroutine StartCoroutine(IEnumerator routine);
        void StopCoroutine(IEnumerator routine);
    }
}
