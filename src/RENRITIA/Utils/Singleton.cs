/*
 * Provides one lazily created instance per type, for plain classes and for Unity components. Each
 * Instance getter locks and, if its cached field is null, asks SingletonCreator to build the
 * instance. Plain types are built through their parameterless non-public constructor, found by
 * reflection. Components reuse one found in the scene, or else are added to a new GameObject.
 * OnInstantiate runs on every instance the creator returns, and clearing the field makes the next
 * read build again.
 */
using UnityEngine;

namespace RENRITIA.Utils
{
    public interface ISingleton
    {
        void OnInstantiate();
        void Dispose();
    }

    public abstract class Singleton<T> : ISingleton where T : Singleton<T>
    {
        /// <summary>
        /// Static fields in a generic class are separate for each closed type, so every subclass T
        /// caches its own instance.
        /// </summary>
        private static T instance;
        
        private static readonly object _Lock = new object();
        public static T Instance
        {
            get
            {
                lock(_Lock)
                {
                    if(instance == null)
                    {
                        instance = SingletonCreator.CreateSingleton<T>();
                    }
                }
                
                return instance;
            }
        }
        
        public virtual void OnInstantiate() { }
        public virtual void Dispose()
        {
            instance = null;
        }

        protected Singleton(){ }
    }

    // create monosingleton
    public abstract class MonoSingleton<T> : MonoBehaviour, ISingleton where T : MonoSingleton<T>
    {
        protected static T instance;

        public static T Instance
        {
            get
            {
                lock(_Lock)
                {
                    if(instance == null)
                    {
                        instance = SingletonCreator.CreateMonoSingleton<T>();
                    }
                }

                return instance;
            }
        }
        
        public virtual void OnInstantiate() { }

        public void Dispose()
        {
            instance = null;
        }

        /// <summary>
        /// Clears the field when the cached instance is destroyed; another component of this type
        /// leaves it.
        /// </summary>
        protected void OnDestroy()
        {
            // Comparing with this leaves the field alone when a different component of T is
            // destroyed.
            if(instance == this) instance = null;
        }
        
        protected virtual void OnApplicationQuit()
        {
            // The handler of each live component runs on quit; the first one destroys the cached
            // object and clears the field, so later ones return here.
            if(instance == null) return;
            
            Destroy(instance.gameObject);
            instance = null;
        }

        protected MonoSingleton() { }

        private static object _Lock = new object();
    }

    public static class SingletonCreator
    {
        public static T CreateSingleton<T>() where T : Singleton<T>
        {
            var type = typeof(T);

            // A public parameterless constructor is not in this list, so such a type reaches the
            // exception below.
            var ctors = type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var ctor = System.Array.Find(ctors, c => c.GetParameters().Length == 0);
            
            if (ctor == null)
            {
                throw new System.Exception("Non-Public Constructor not found! in " + type);
            }

            var retInstance = ctor.Invoke(null) as T;
            
            retInstance?.OnInstantiate();

            return retInstance;
        }

        /// <summary>
        /// The Instance getter passes no argument, so objects it creates are destroyed on scene
        /// load, and OnDestroy then clears the cache.
        /// </summary>
        public static T CreateMonoSingleton<T>(bool dontDestroyOnLoad = false) where T : MonoSingleton<T>
        {
            var type = typeof(T);

            // if the instance already exists, return it
            var retInstance = Object.FindObjectOfType(type) as T;
            
            // find from scene first
            if (retInstance != null)
            {
                // A component already in the scene also gets OnInstantiate here, even though this
                // code did not create it.
                retInstance.OnInstantiate();
                
                return retInstance;
            }
            
            // create a new instance
            var singletonObject = new GameObject(typeof(T).Name);

            if(dontDestroyOnLoad)
                GameObject.DontDestroyOnLoad(singletonObject);
            
            retInstance = singletonObject.AddComponent(type) as T;
            retInstance?.OnInstantiate();
            
            return retInstance;
        }
    }
}
