/*
 * Lets plain classes run coroutines on a borrowed MonoBehaviour. The coroutines stop if that
 * component is destroyed or its GameObject is deactivated.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Utils.Load
{
    /// <summary>
    /// 借用Mono对象执行协程
    /// </summary>
    public class CoroutineProxy
    {
        private MonoBehaviour mono;

        public CoroutineProxy(MonoBehaviour mono)
        {
            this.mono = mono;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return mono.StartCoroutine(routine);
        }
    }
}
