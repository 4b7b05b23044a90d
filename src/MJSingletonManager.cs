/*
 * Another way to obtain singletons, in which callers keep the instance in their own field and pass
 * it by ref to be filled in. A component singleton gets a holder GameObject: it is looked up in
 * singletonsMap, found by the type's full name, or created under a persistent RuntimePool object.
 * The component is then taken from the scene or added to that holder. OnAwakeValidate lets a
 * component's Awake claim the caller's field for the first instance and destroy the GameObjects of
 * any others.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MJSingletonManager : MonoBehaviour
{        
    
    
    /// <summary>
    /// Holder GameObject per requested type. FindGameObjectInstance adds entries, and nothing here
    /// removes them.
    /// </summary>
    public Dictionary<System.Type,GameObject> singletonsMap     =   new Dictionary <System.Type,GameObject>();
    /// <summary>
    /// The same holders as the values of singletonsMap, in the order they were registered.
    /// </summary>
    public List<GameObject> singletonGameObjects                =   new List<GameObject>(); 

    public static MJSingletonManager _instance;

    /// <summary>
    /// Created on first access on the RuntimePool object and kept across scene loads.
    /// </summary>
    public static MJSingletonManager instance
    {
        get
        {
            if (_instance == null)
            {              
                _instance = runtimePool.AddComponent<MJSingletonManager>();
                DontDestroyOnLoad (_instance);
            }
            return _instance;
        }
    }
            
    #region fields
    private static GameObject _runtimePool;
    public static GameObject runtimePool
    {
        get
        {
            if (_runtimePool == null)
            {                
                _runtimePool = new GameObject ("RuntimePool");                
                DontDestroyOnLoad (_runtimePool);                                                
            } 
            return _runtimePool;                    
        }            
    }
    #endregion
        
    void OnLevelWasLoaded(int level)
    {  
        

    }
            
    #region find singletons methods
        
    /// <summary>
    /// Fills the caller's field with new T() only while it is null. For a non-nullable value type
    /// the null check is always false, so the field is left as it is.
    /// </summary>
    public static void FindScriptSingleton<T> (ref T classInstance) where T : new() {
        if( classInstance == null ) { 
            classInstance = new T();
        }       
    }

    /// <summary>
    /// Use this method to Find a script singleton in scene only, it logs an error when the singleton is not instantiated
    /// The classInstance can not be persistent, just in one scene
    /// </summary>
    public static void FindSceneSingleton<T> (ref T classInstance)
    {                
        // Nothing is searched or assigned here; a null field only produces the error log.
        string className = typeof (T).FullName;
        
        if( classInstance == null )
        {                
            Debug.LogError("<MJError>:  The script \"" + className + "\" was not found in any GameObject in current scene. Try another Singleton Type or add it to a GameObject in scene.");
        }       
    }
    
    /// <summary>
    /// Use this method to Find a script singleton, if the singleton is not instantiated, it creates a GameObject and adds the component to it  
    /// </summary>
    public static void FindOrCreateSingletonFor<T> (ref T scriptInstance) where T:Component
    {
        // Uses persistence across scene loads by default.
        FindOrCreateSingletonFor<T> (ref scriptInstance, true);
    }
    
    /// <summary>
    /// Use this method to Find a script singleton, if the singleton is not instantiated, it creates a GameObject and adds the component to it  
    /// </summary>
    public static void FindOrCreateSingletonFor<T> (ref T scriptInstance, bool persist) where T:Component
    {
        // The order matters: the holder must be in singletonsMap before FindScriptInstance reads
        // it to add the component.
        instance.FindGameObjectInstance<T>(persist);
        instance.FindScriptInstance<T> (ref scriptInstance, persist);
    }
    #endregion
         
    #region helper methods
    public static bool OnAwakeValidate<T> (T thisInstance, ref T classInstance) where T: Component
    {
        return OnAwakeValidate<T> (thisInstance, ref classInstance, true);
    }
    
    /// <summary>
    /// Returns false when the field already holds a different instance, after destroying the
    /// GameObject of every T other than the stored one, including thisInstance's own object.
    /// Otherwise the first caller claims the field and, with persist, is kept across loads.
    /// DestroyImmediate removes those objects within this call.
    /// </summary>
    public static bool OnAwakeValidate<T> (T thisInstance, ref T classInstance, bool persist) where T: Component
    {        
        if (classInstance != null && classInstance != thisInstance)
        {                       
            T[] classInstances = (T[])  FindObjectsOfType(typeof(T));
            foreach (T i in classInstances)
            {                                
                if (i != classInstance)
                    DestroyImmediate(i.gameObject);
            }            
            
            return false;                
        }
        
        if (classInstance == null)
        {
            classInstance = thisInstance;
            if (persist) DontDestroyOnLoad (classInstance);
        }       
        return true;
    }
    #endregion
        
    #region Find Methods
    
    /// <summary>
    /// Returns null when no holder is registered for T; the map is keyed by the exact generic type.
    /// </summary>
    public static GameObject GetGameObjectByType<T>()
    {
        GameObject singletonGameObject = null;
        if (instance.singletonsMap.ContainsKey(typeof(T)))
            singletonGameObject = instance.singletonsMap[typeof(T)];

        return singletonGameObject;
    }


    /// <summary>
    /// Resolves T's holder: the registered one, else an object named after T's full name, else a
    /// new one under RuntimePool. Persistence is applied only when the holder was not registered
    /// yet.
    /// </summary>
    private void FindGameObjectInstance<T>(bool persist)
    {
        GameObject instance = GetGameObjectByType<T>();
        if (instance == null)
        {
            string instanceName = typeof (T).FullName;
            instance = GameObject.Find(instanceName);
            if (instance == null) 
            {
                instance = new GameObject(instanceName);
                instance.transform.parent = runtimePool.transform;
            }
            
            if (persist) DontDestroyOnLoad (instance);
        }
                                
        // Checked because Dictionary.Add throws on a duplicate key.
        if (!MJSingletonManager.instance.singletonsMap.ContainsKey (typeof (T))) {            
            singletonGameObjects.Add(instance);
            MJSingletonManager.instance.singletonsMap.Add (typeof(T), instance);
        }

            
    }
        
    /// <summary>
    /// Fills scriptClass from the scene when it is null. If no active T exists, it adds one to the
    /// holder registered for T, so FindGameObjectInstance must run first or the holder lookup
    /// returns null.
    /// </summary>
    private void FindScriptInstance<T>(ref T scriptClass, bool persist) where T:Component
    {        
        GameObject instance = GetGameObjectByType<T>();
        
        if (scriptClass == null)
            scriptClass = (T) FindObjectOfType (typeof (T));

        if (scriptClass == null)
        {  
            Debug.Log("Trying to Access destroyed singleton -> " + typeof(T));
            scriptClass = (T) instance.AddComponent (typeof(T));
            
            // With persist, marking the new component DontDestroyOnLoad keeps its holder
            // GameObject as well.
            if (persist) DontDestroyOnLoad (scriptClass);                                        
        }
    }
    
    #endregion
}
