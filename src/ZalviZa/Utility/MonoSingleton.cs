using UnityEngine;

namespace ZalviZa.Utility
{
    /// <summary>
    /// A MonoBehaviour that the last woken instance of T answers for.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour, ISingleton<T> where T : MonoSingleton<T>
    {
        protected static T _instance;
        public static T Instance => _instance;

        protected virtual void Awake()
        {
            _instance = (T)this;
        }
    }
}
