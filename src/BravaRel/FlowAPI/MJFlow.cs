/*
 * Runs a scene change as a sequence: the current scene's controller transitions out, an optional
 * preloading scene loads, then the target scene loads and its controller transitions in. GoToScene
 * starts the chain, and the out-transition completion handler starts the first asynchronous load.
 * LateUpdate then polls the AsyncOperation each frame, using the two loading flags to tell which
 * load is pending. Events are raised at each step, and the component itself is obtained as a
 * persistent singleton through MJSingleton.
 */
using UnityEngine;
using BravaRel.Factory;

namespace BravaRel.FlowAPI
{
    public class MJFlow : MonoBehaviour
    {          

        /// <summary>
        /// Resolved through MJSingleton with persistence on, so the same component survives the
        /// loads it starts.
        /// </summary>
        public static MJFlow instance
        {
            get
            {
                return BravaRel.Factory.MJSingleton.GetSingleton<MJFlow> (true);                
            }                        
        }               
        
        /// <summary>
        /// Optional intermediate scene; when null or empty, the target scene is loaded straight
        /// after the out-transition.
        /// </summary>
        public string preLoadingSceneName; 
        
        /// <summary>
        /// At most one of these flags is true at a time, and CheckLoading requires one to be true
        /// and the other false before it acts.
        /// </summary>
        protected bool _bLoadingPreLoadScene;
        protected bool _bLoadingTargetScene;
        
        protected AsyncOperation _asyncLoader;
        protected string _targetScene;
        public string targetScene
        {
            get {return _targetScene;}
        }
        
        protected string _prevScene;
        public string prevScene
        {
            get {return _prevScene;}
        }
        
        public delegate void SceneLoaderHandler(string pScene);
        public event SceneLoaderHandler OnPreLoadStart;
        public event SceneLoaderHandler OnSceneLoadStart;
        public event SceneLoaderHandler OnSceneLoadComplete;
        
        public delegate void TransitionHandler(MJDisplayState pTarget);
        public event TransitionHandler OnTransitionOut;
        public event TransitionHandler OnTransitionOutComplete;         
        
        public event TransitionHandler OnTransitionIn;
        public event TransitionHandler OnTransitionInComplete; 

        
        /// <summary>
        /// Records the scene being left and starts the chain. On the first call prevScene becomes
        /// null, because no target was set before.
        /// </summary>
        public static void   GoToScene(string pScene)
        {               
            instance._prevScene = instance._targetScene;
            instance._targetScene  = pScene;
            instance.LoadPreLoadScene();
        } 
        
        /// <summary>
        /// Asks the current scene's controller to transition out and waits for its completion
        /// event; without a controller the chain continues at once.
        /// </summary>
        protected void LoadPreLoadScene()
        {                                               
            if (OnPreLoadStart != null) OnPreLoadStart (_targetScene);
            
            MJSceneController c = (MJSceneController) FindObjectOfType(typeof (MJSceneController));
            if (c != null)             
            {
                if (OnTransitionOut != null) OnTransitionOut (c);
                // Subscribed before TransitionOut because the base MJDisplayState.TransitionOut
                // raises its completion inside the same call.
                c.OnTransitionOutComplete  += HandleCurrentSceneTransitionOutComplete;
                c.TransitionOut ();
            }
            else 
            {
                HandleCurrentSceneTransitionOutComplete();
                Debug.LogWarning("MJFLow: No Scene Controller Class was not found for the scene \"" + _prevScene + "\"");
            }
        }
        
        /// <summary>
        /// Runs once the old scene has transitioned out. It destroys non-persistent singletons and
        /// unsubscribes itself, so a later transition of the same controller does not re-enter it.
        /// It then starts the first load.
        /// </summary>
        protected void HandleCurrentSceneTransitionOutComplete(MJDisplayState pTarget = null)
        {          
            MJSingleton.instance.BeforeLoadLevelCheck();
            
            Debug.Log ("MJFlow::HandleCurrentSceneTransitionOutComplete");
            if (pTarget != null) pTarget.OnTransitionOutComplete -= HandleCurrentSceneTransitionOutComplete;            
            if (OnTransitionOutComplete != null) OnTransitionOutComplete (pTarget);
                                    
            // With no preload scene, LoadTargetScene overwrites these flags at once. Otherwise
            // CheckLoading sees the preload flag and moves on to the target when the preload load
            // is done.
            _bLoadingPreLoadScene = true;
            _bLoadingTargetScene = false;
            
            if (string.IsNullOrEmpty(preLoadingSceneName))
            {
                LoadTargetScene();
            }
            else
            {                
                _asyncLoader = Application.LoadLevelAsync (preLoadingSceneName);            
            }
        }
        
        /// <summary>
        /// Starts the target scene load, and switches the flags so CheckLoading's second branch
        /// fires when the load completes.
        /// </summary>
        protected void LoadTargetScene()
        {
            Debug.Log ("MJFlow::LoadTargetScene");
            if (OnSceneLoadStart != null) OnSceneLoadStart (_targetScene);             
                        
            _bLoadingPreLoadScene = false;
            _bLoadingTargetScene = true;
            _asyncLoader = Application.LoadLevelAsync (_targetScene);
        }
                
        /// <summary>
        /// Clears the loader and both flags so CheckLoading stops firing, then hands over to the
        /// new scene's controller. OnTransitionIn is raised even when no controller is found, with
        /// a null argument.
        /// </summary>
        protected void TargetSceneLoaded ()
        {
            Debug.Log ("MJFlow::TargetSceneLoaded: " + Application.loadedLevel);
            
            _asyncLoader        = null;
            _bLoadingTargetScene  = false;
            _bLoadingPreLoadScene = false;            
            if (OnSceneLoadComplete != null) OnSceneLoadComplete (_targetScene);
            
            MJSceneController c = (MJSceneController) FindObjectOfType(typeof (MJSceneController));        
            
            if (OnTransitionIn != null) OnTransitionIn (c);
            
            if (c != null)             
            {
                
                Debug.Log("LoadTargetScene: " + Application.loadedLevel + ", " + c + ", " + targetScene );
                // As with the out-transition, subscribing before TransitionIn catches a completion
                // raised inside that call.
                c.OnTransitionInComplete += HandleNextSceneTransitionInComplete;                
                c.TransitionIn();      
            }
            else 
            {
                HandleNextSceneTransitionInComplete();
                Debug.LogWarning("MJFLow: No Scene Controller Class was not found for the scene \"" + targetScene + "\"");
            }
        }
        
        /// <summary>
        /// Final step. Unsubscribing stops later transitions of the same controller from raising
        /// OnTransitionInComplete here again.
        /// </summary>
        protected void HandleNextSceneTransitionInComplete(MJDisplayState pTarget = null)
        {
            Debug.Log ("MJFlow::HandleNextSceneTransitionInComplete");
            if (pTarget != null) pTarget.OnTransitionInComplete -= HandleNextSceneTransitionInComplete;         
            if (OnTransitionInComplete != null) OnTransitionInComplete (pTarget);
        }
        
        
        void LateUpdate ()
        {            
            CheckLoading();   
        }
        
        /// <summary>
        /// Polled from LateUpdate. For example, with a preload scene the first finished load
        /// (preload true, target false) calls LoadTargetScene, and the next finished load (target
        /// true, preload false) calls TargetSceneLoaded.
        /// </summary>
        protected virtual void CheckLoading ()
        {            
            if (_bLoadingPreLoadScene && _asyncLoader != null && _asyncLoader.isDone && !_bLoadingTargetScene)
            {
                LoadTargetScene();
            }
            else if (_bLoadingTargetScene && _asyncLoader != null && _asyncLoader.isDone && !_bLoadingPreLoadScene)
            {
                TargetSceneLoaded ();
            }
        }           
    }
}
