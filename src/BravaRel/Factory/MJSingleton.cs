/*
 * Keeps one shared instance per type, both for plain classes and for Unity components, and clears
 * non-persistent component instances around scene loads. The static accessors lazily create a
 * persistent holder GameObject that hosts the manager component itself. Component lookups go
 * through FindGOInstance, which checks goSingletonsHash first and otherwise searches the scene or
 * builds a new GameObject under that holder. Each registered component is stored by type in
 * goSingletonsHash and as an entry in goSingletonsKeys. The level-load checks walk
 * goSingletonsKeys to destroy entries not flagged as persisting, or to remove extra copies of
 * persisting ones.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BravaRel.Factory
{
    public class MJSingleton : MonoBehaviour
    {      
        /// <summary>
        /// Plain-class instances made by GetScriptSingleton, keyed by their exact type; the
        /// level-load checks here never touch this map.
        /// </summary>
        public Dictionary<System.Type,object> scriptSingletonHash   =   new Dictionary<System.Type, object>();  
        /// <summary>
        /// Entries are stored under the generic type that was requested, while the removal and
        /// load-check methods look them up by component.GetType().
        /// </summary>
        public Dictionary<System.Type,GOSingleton> goSingletonsHash =   new Dictionary<System.Type, GOSingleton>();
        /// <summary>
        /// Components registered through FindGOInstance, in insertion order. The load checks walk
        /// this list backwards, so removing entries inside the loop does not skip any.
        /// </summary>
        public List<Component> goSingletonsKeys                     =   new List<Component>();

        public static MJSingleton _instance;

        /// <summary>
        /// Adds the manager component to runtimePool on first access and marks it to survive scene
        /// loads; DontDestroyOnLoad on a component keeps its whole GameObject.
        /// </summary>
        public static MJSingleton instance
        {
            get
            {
                if (_instance == null)
                {              
                    _instance = runtimePool.AddComponent<MJSingleton>();
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }        
        
        private static GameObject _runtimePool;
        /// <summary>
        /// Holder GameObject named Singletons, created on first use and kept across scenes. Both
        /// the manager and any newly built singleton object are parented under it.
        /// </summary>
        public static GameObject runtimePool
        {
            get
            {
                if (_runtimePool == null)
                {                
                    _runtimePool = new GameObject("Singletons");
                    DontDestroyOnLoad(_runtimePool);
                }
                return _runtimePool;
            }            
        }


       

        /// <summary>
        /// Returns only the component part of the entry. The cast holds when the entry was
        /// registered under typeof(T) by FindGOInstance.
        /// </summary>
        public static T GetSingleton<T>(bool pPersists = false) where T: Component
        {   
            return (T)GetSingletonGO<T>(pPersists).component;
        }

        public static GOSingleton GetSingletonGO<T>(bool pPersists = false) where T: Component
        {
            return instance.FindGOInstance<T>(pPersists);
        }

        /// <summary>
        /// Creates at most one instance per exact type with the parameterless constructor, and
        /// returns the cached object on every later call.
        /// </summary>
        public static T GetScriptSingleton<T>(bool pPersists = false)  where T : new()
        {
            System.Type classType = typeof(T);
            if (instance.scriptSingletonHash.ContainsKey (classType))            
                return (T)instance.scriptSingletonHash [classType];
            
            T scriptInstance = new T ();                        

            instance.scriptSingletonHash [classType] = scriptInstance;

            return scriptInstance;
        } 

        /// <summary>
        /// Lookup order is the cached entry, then the scene, then a freshly built object. A result
        /// is registered in both collections only if its component is not already listed in
        /// goSingletonsKeys.
        /// </summary>
        protected GOSingleton FindGOInstance<T>(bool pPersists = false) where T: Component
        {              
            GOSingleton goSingleton = GetGoFromDictionary<T>();
            if (goSingleton != null)
                return goSingleton;

            goSingleton = FindOrCreateGOFromScene<T>(pPersists);

            // Keys are compared by component reference, so a component that is already listed is
            // not added a second time.
            if (!goSingletonsKeys.Contains(goSingleton.component))
            {
                instance.goSingletonsHash[typeof(T)] = goSingleton;
                goSingletonsKeys.Add(goSingleton.component);
            }

            return goSingleton;
        }


        /// <summary>
        /// Returns null when T has no entry. An entry stays here until RemoveSingleton deletes it.
        /// </summary>
        public GOSingleton GetGoFromDictionary<T>() where T: Component
        {   
            if (instance.goSingletonsHash.ContainsKey (typeof(T)))
                return instance.goSingletonsHash[typeof(T)];                

            return null;
        }

        /// <summary>
        /// Resolves T in three steps: an active component of type T anywhere in the scene, else a
        /// GameObject named after T's full name, else a new GameObject of that name under
        /// runtimePool. For example, for a type Game.Audio the fallback object is named Game.Audio.
        /// </summary>
        protected GOSingleton FindOrCreateGOFromScene<T>(bool pPersists = false) where T: Component
        {            
            
            GameObject instanceGO   = null;            
            // FindObjectOfType returns only active objects, so an inactive T placed in the scene
            // is not found by this search.
            T instanceComponent     = (T)FindObjectOfType(typeof(T));  
            string instanceName     = typeof (T).FullName;
            
            if (instanceComponent != null)
            {            
                instanceGO = instanceComponent.gameObject;
            }
            
            // Reached only when no component of T was found, so a pre-placed object named after
            // the type can act as the holder.
            if (instanceGO == null)
            {                                               
                instanceGO      = GameObject.Find(instanceName);
            }
            
            if (instanceGO == null)
            {                                                              
                instanceGO                  = new GameObject(instanceName);
                instanceGO.transform.parent = runtimePool.transform;
                instanceComponent           = FindComponentForGO<T>(instanceGO); 
            } 
            
            else if (instanceComponent == null)
            {
                
                // The named object exists, but no component came from the scene search. The hash
                // entry is written here directly, and FindGOInstance still adds the component to
                // goSingletonsKeys afterwards.
                instanceComponent = instanceGO.GetComponent<T>();
                if (instanceComponent != null)
                {
                    Debug.Log("The component \"" + instanceName + "\" was found in scene, but it wasn't present in singletonsMap.");                    
                    instance.goSingletonsHash[typeof(T)] = new GOSingleton(pPersists, instanceComponent, instanceGO);
                }
                
                else 
                {
                    // Neither search produced a T, so FindComponentForGO supplies one for the
                    // named object.
                    instanceComponent = FindComponentForGO<T>(instanceGO);
                    instance.goSingletonsHash[typeof(T)] = new GOSingleton(pPersists, instanceComponent, instanceGO);
                }

              
                 
            }                     

            // Persistence is applied to the GameObject, so the holder and its children survive
            // scene loads; the returned entry records the same flag for the load checks.
            if (pPersists) DontDestroyOnLoad(instanceGO);     
            return new GOSingleton(pPersists, instanceComponent, instanceGO);
        }


        /// <summary>
        /// Returns an active scene instance of T when one exists; otherwise it adds T to pGOHolder
        /// and returns that new component.
        /// </summary>
        protected T FindComponentForGO<T>(GameObject pGOHolder) where T: Component
        {
            T instanceComponent = (T)FindObjectOfType(typeof(T));

            if (instanceComponent == null) 
            {
                instanceComponent = (T)pGOHolder.AddComponent(typeof(T));                
            }                
            
            else 
            {
                instanceComponent.gameObject.AddComponent<T>();
            }
                
            return instanceComponent;
        }

        /// <summary>
        /// Unity calls this after each scene load; it runs AfterLoadLevelCheck so non-persistent
        /// singletons are destroyed and persistent ones lose their duplicates.
        /// </summary>
        void OnLevelWasLoaded(int level)
        {            
            AfterLoadLevelCheck();                      
        }

        /// <summary>
        /// MJFlow calls this before requesting a new scene. It destroys every registered singleton
        /// whose entry is not marked persists, looping backwards because RemoveSingleton shrinks
        /// goSingletonsKeys inside the loop.
        /// </summary>
        public void BeforeLoadLevelCheck()
        {                   
            for(int i = goSingletonsKeys.Count-1; i >= 0; i--)
            {
                Component key               = goSingletonsKeys[i];                
                System.Type type            = key.GetType();
                GOSingleton goSingleton     = goSingletonsHash[type];

                if (!goSingleton.persists) RemoveSingleton(type);                             
            }              
        }
        
        /// <summary>
        /// Looks the entry up by type; indexing the dictionary throws KeyNotFoundException when the
        /// type has no entry.
        /// </summary>
        public void RemoveSingleton(System.Type pType)
        {
            GOSingleton goSingleton = goSingletonsHash[pType];
            RemoveSingleton (goSingleton);
        }

        /// <summary>
        /// Removes the entry from both collections before destroying, so later lookups for that
        /// type fall through to the scene search. Destroying the GameObject also removes every
        /// other component on it.
        /// </summary>
        public void RemoveSingleton(GOSingleton pGOSingleton)
        {
            goSingletonsKeys.Remove(pGOSingleton.component);
            goSingletonsHash.Remove(pGOSingleton.component.GetType());                    
            Destroy(pGOSingleton.component);
            Destroy(pGOSingleton.gameObject);            
        }

        /// <summary>
        /// Runs after a scene load. Non-persistent entries are destroyed. For each persistent
        /// entry, every other active component of the same runtime type, such as a copy placed in
        /// the newly loaded scene, is destroyed, so only the registered component remains.
        /// </summary>
        public void AfterLoadLevelCheck()
        {                   
            for(int i = goSingletonsKeys.Count-1; i >= 0; i--)
            {
                Component key = goSingletonsKeys[i];                
                System.Type type        = key.GetType();
                // Keys whose runtime type has no entry are skipped with a warning instead of
                // throwing.
                if (!goSingletonsHash.ContainsKey(type))
                {
                    Debug.LogWarning("The key \"" + type + "\" was not found");
                    continue;
                }
                GOSingleton goSingleton = goSingletonsHash[type];

                if (!goSingleton.persists)
                {
                    RemoveSingleton(type);
                }
                else 
                {
                    // FindObjectsOfType returns only active objects, and Destroy(c) removes just
                    // the duplicate component, not the GameObject it sits on.
                    Object[]  objs = GameObject.FindObjectsOfType(type);
                    foreach(Component c in objs)
                    {
                        if (c != key)
                            Destroy(c);                        
                    }
                }                                 
            }               
        }

        /// <summary>
        /// Record of one component singleton: its component, its holder object, and whether it
        /// survives scene loads. The load checks read persists to decide what to destroy.
        /// </summary>
        public class GOSingleton 
        {   
            public bool         persists;        
            public Component    component;
            public GameObject   gameObject;


            public GOSingleton (bool pPersists, Component pComponent, GameObject pGameObject)
            {
                persists    = pPersists;
                component   = pComponent;
                gameObject  = pGameObject;
            }

        }

    }
}
