/*
 * A lazily created process-wide singleton that keeps at most one object per requested type. The
 * first GetInstance<T> call builds T through Activator with the given constructor arguments and
 * caches it in a static dictionary. Later calls for the same T return that cached object and
 * ignore their arguments. All lookups and creations run under one lock.
 */
using System;
using System.Collections.Generic;
namespace ObvoNo.Map4Connect.Helper.General
{
    public class InstanceFactory
    {
        /// <summary>
        /// Volatile, so the unlocked null check in Instance does not see a half-built object during
        /// double-checked locking.
        /// </summary>
        private static volatile InstanceFactory _instance;
        private static object _syncRoot = new Object();
        private static object _lock = new object();

        /// <summary>
        /// Static but assigned in the private constructor, so it exists only after Instance has
        /// been read for the first time.
        /// </summary>
        static Dictionary<Type, object> _instancesOfObjects;

        private InstanceFactory()
        {
            _instancesOfObjects = new Dictionary<Type, object>();
        }

        public static InstanceFactory Instance
        {
            get
            {
                if(_instance != null)
                    return _instance;
                lock (_syncRoot)
                {
                    if(_instance != null)
                        return _instance;
                    if (_instance == null)
                        _instance = new InstanceFactory();
                }

                return _instance;
            }
        }

        public T GetInstance<T>(params object[] parameters) where T : class
        {
            try
            {
                lock (_lock)
                {
                    Type type = typeof (T);

                    if (!_instancesOfObjects.ContainsKey(type))
                    {
                        // A null argument array becomes one null argument. Activator then needs a
                        // constructor with a single reference-type parameter, so a type with only
                        // a parameterless constructor fails and gets null.
                        if (parameters == null)
                            parameters = new object[1];

                        T createInstance = (T)Activator.CreateInstance(typeof(T), parameters);

                        // Only successful creations are cached. A failed call leaves the type free
                        // to be tried again.
                        _instancesOfObjects.Add(type, createInstance);
                    }

                    return (T)_instancesOfObjects[type];
                }
            }
            catch (Exception)
            {
                // Any failure, such as no matching constructor, a throwing constructor or a bad
                // cast, is swallowed and returns null.
                return null;
            }
        }
    }
}
