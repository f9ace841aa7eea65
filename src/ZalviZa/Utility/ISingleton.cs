/*
 * Declares static instance fields for a generic singleton type.
 */
using UnityEngine;

namespace ZalviZa.Utility
{
    public interface ISingleton<T>
    {
        protected static T _instance;
        public static T Instance;
    }
}
