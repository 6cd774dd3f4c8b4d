/*
 * Lazily creates one shared T with double-checked locking, giving one instance for each closed T.
 */
using System;
using System.Runtime.CompilerServices;

namespace AppService.Core
{
    public abstract class Singleton<T> where T : class
    {
        private static T _instance;

        private static readonly object _lock = new object();

        public static T GetInstance()
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // T needs a public parameterless constructor, or CreateInstance throws
                        // here.
                        _instance = Activator.CreateInstance<T>();
                    }
                }
            }
            return _instance;
        }
    }
}
