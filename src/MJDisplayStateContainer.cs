/*
 * Switches between child states, showing one at a time. On Awake it collects children whose names
 * start with state in any letter case. Each state is either an MJDisplayState driven through its
 * transitions, or a plain GameObject switched on and off. GoToState hides the current state, shows
 * the new one and records the previous state and index, and prev and next navigation wrap around
 * the list. If no child qualifies, the container lists its own GameObject as its single state.
 */
using UnityEngine;
using System.Collections.Generic;

public class MJDisplayStateContainer : MJDisplayState 
{
    /// <summary>
    /// State shown in OnStart; when it is null, no state is shown at start.
    /// </summary>
    public GameObject startState;   
    
    [SerializeField]
    protected GameObject _currentState;
    public GameObject currentState
    {
        get {return _currentState;}
    }
    
    [SerializeField]
    private int _currentStateIndex;
    /// <summary>
    /// Setting the index first moves the old value into _prevStateIndex, which NavBackState uses.
    /// </summary>
    public int currentStateIndex
    {
        get {return _currentStateIndex;}
        set 
        {
            _prevStateIndex = _currentStateIndex;
            _currentStateIndex = value;
        }
    } 
    
    [SerializeField]
    private GameObject _prevState;
    public GameObject prevState
    {
        get{return _prevState;}
    }
    
    
    [SerializeField]
    private int _prevStateIndex;
    public int prevStateIndex
    {
        get{return _prevStateIndex;}
    }
    
    /// <summary>
    /// Lets BuildEditorStates run its body only once.
    /// </summary>
    protected bool _bEditorStatesBuilded;
    /// <summary>
    /// State objects in registration order. GoToState(int), currentStateIndex and the prev and next
    /// navigation all index into this list.
    /// </summary>
    public List<GameObject> _arrGOStates = new List<GameObject>();
    
    /// <summary>
    /// Maps each state object that has an MJDisplayState to that component; objects not in this map
    /// are handled as plain GameObjects.
    /// </summary>
    protected Dictionary<GameObject, MJDisplayState> _arrDisplayStates = new Dictionary<GameObject, MJDisplayState>();
    
    protected override void OnAwake()
    {
        base.OnAwake ();
        GetStates();
    }
    
    void Start()
    {
        OnStart ();
    }
    
    /// <summary>
    /// Start runs after Awake, so states gathered in OnAwake, and any assigned to _arrGOStates in
    /// the Inspector, are set up before the start state is shown.
    /// </summary>
    protected virtual void OnStart()
    {
        BuildEditorStates();
        if (startState != null) GoToStartState();        
    }
    
    protected virtual void GoToStartState()
    {
        GoToState(startState);
    }
    
    /// <summary>
    /// Walks every entry of _arrGOStates, including those GetStates already added, and skips the
    /// container's own object. Entries with an MJDisplayState are mapped, told their container and
    /// transitioned out; the others are deactivated.
    /// </summary>
    protected void BuildEditorStates()
    {
        if (!_bEditorStatesBuilded)
        {
            _bEditorStatesBuilded = true;
            if (_arrGOStates.Count > 0) 
            {
                GameObject go;
                MJDisplayState displayState;
                for (int i = _arrGOStates.Count - 1; i >= 0; i--) 
                {
                    go = _arrGOStates[i];
                    // The container's own object can be its only state (see GetStates), and hiding
                    // it would hide the whole container.
                    if (go == gameObject) continue;
                    displayState = go.GetComponent<MJDisplayState>();
                    if (displayState == null)
                    {
                        go.SetActiveRecursively(false);
                    }
                    else 
                    {
                        _arrDisplayStates[go] = displayState;
                        displayState.AddedToStateMachine(this);
                        displayState.TransitionOut();
                    }
                }
                
            }        
        }
    }
    
    protected virtual void GetStates()
    {
        foreach(Transform child in transform)
        {
            // The length check is strictly greater than five, so a child named exactly State is
            // not taken, while StateMenu or stateIntro is.
            if (child.name.Length > 5 && child.name.Substring (0,5).ToLower () == "state")  
                AddState (child.gameObject);
        }
        
        // With no qualifying children, the container's own object becomes the single state, so the
        // list holds at least one entry after Awake.
        if (_arrGOStates.ToArray ().Length == 0)
            _arrGOStates.Add (gameObject);
    }         
    
    /// <summary>
    /// Lists and maps the state, tells it its container, then transitions it out so it starts
    /// hidden. Adding the same state twice lists it twice, and IndexOf then returns the first
    /// position.
    /// </summary>
    public virtual void AddState (MJDisplayState pState)
    {
        if (pState == null) return;
        
        _arrGOStates.Add (pState.gameObject);
        _arrDisplayStates[pState.gameObject] = pState;
        pState.AddedToStateMachine(this);
        pState.TransitionOut();
        
    }
    
    /// <summary>
    /// Sends objects that carry an MJDisplayState to the component overload; plain objects are only
    /// listed and deactivated.
    /// </summary>
    public virtual void AddState (GameObject pState)
    {
        if (pState == null) return;
        
        
        MJDisplayState ds = pState.GetComponent<MJDisplayState>();
        if (ds != null) 
        {
            AddState (ds);
        }
        else 
        {            
            _arrGOStates.Add (pState);        
            pState.gameObject.SetActiveRecursively (false);
        }
    } 
    
    public virtual void GoToState(int pStateIndex)
    {
        GoToState (_arrGOStates[pStateIndex]);
    }
    
    /// <summary>
    /// Hides the current state through its component or as a plain object, shows pState, then
    /// updates the previous and current state and index. A pState missing from _arrGOStates is
    /// still shown, but it gets index -1 from IndexOf.
    /// </summary>
    public virtual void GoToState(MJDisplayState pState)
    {        
        
        if (currentState != null)
        {
            if (_arrDisplayStates.ContainsKey(currentState))
            {
                DisplayStateTransitionOut(_arrDisplayStates[currentState]);
            }
            else 
            {
                GOTransitionOut(currentState);                
            }
        }   
        
        _prevState = currentState;
        if (pState != null) 
        {
            DisplayStateTransitionIn(pState);
            _currentState = pState.gameObject;            
            // Assigning through the property copies the old index into _prevStateIndex first.
            currentStateIndex = _arrGOStates.IndexOf(pState.gameObject);
        }     
        else {
            currentStateIndex = -1;
            _currentState = null;
        }   
        
        StateChanging(prevState, pState != null ? pState.gameObject : null);
    }
    
    /// <summary>
    /// Same sequence as the component overload, but pState is shown through its mapped
    /// MJDisplayState when it has one, and otherwise by activating the object. Passing null hides
    /// the current state and sets the index to -1.
    /// </summary>
    public virtual void GoToState(GameObject pState)
    {     
        if (currentState != null)
        {
            if (_arrDisplayStates.ContainsKey(currentState))
            {
                DisplayStateTransitionOut(_arrDisplayStates[currentState]);
            }
            else 
            {
                GOTransitionOut(currentState);
            }
        }                                                
        
        _prevState = currentState;
        
        if (pState != null)
        {                                    
                        
            if (_arrDisplayStates.ContainsKey(pState))
            {                
                DisplayStateTransitionIn(_arrDisplayStates[pState]);
            }
            else {
                
                GOTransitionIn(pState);
            }
            
            _currentState = pState;  
            currentStateIndex = _arrGOStates.IndexOf(pState);         
        }
        else 
        {
            currentStateIndex = -1;
            _currentState = null;
        }
        
        StateChanging(prevState, pState != null ? pState.gameObject : null);
        
    }
    
    /// <summary>
    /// Hook called after each GoToState with the previous and new state objects, either of which
    /// may be null; empty by default.
    /// </summary>
    public virtual void StateChanging(GameObject pPrevState, GameObject pNewState) {
        
    }
        
    public override void TransitionIn()
    {        
        base.TransitionIn ();
    }
    
    public override void TransitionOut ()
    {        
        base.TransitionOut ();        
    }        
        
    protected virtual void DisplayStateTransitionIn (MJDisplayState pState)
    {
        pState.gameObject.active = true;
        pState.TransitionIn ();        
    }        
        
    protected virtual void GOTransitionIn(GameObject pState)
    {
        pState.active = true;
        pState.SetActiveRecursively (true);        
    }
    
    protected virtual void DisplayStateTransitionOut (MJDisplayState pState)
    {
        pState.TransitionOut ();
    }        
    
    protected virtual void GOTransitionOut (GameObject pState)
    {
        pState.active = false;
        pState.SetActiveRecursively (false);
    }
    
    /// <summary>
    /// Returns null for null input, for plain-object states and for objects that are not
    /// registered.
    /// </summary>
    public MJDisplayState GetMJDisplayState(GameObject pGO)
    {
        if (pGO == null) return null;
        
        if (_arrDisplayStates.ContainsKey (pGO))
        {
            return _arrDisplayStates[pGO];
        }
        
        return null;
    }
    
    /// <summary>
    /// Returns to the index saved by the last change. Because that also goes through the setter,
    /// repeated calls alternate between two states: going from index 2 to 4 and then back lands on
    /// 2, and a second call returns to 4.
    /// </summary>
    public virtual void NavBackState()
    {
        GoToState (_prevStateIndex);
    }
    
    public virtual void GoToPrevState()
    {                        
        // Wraps from the first state to the last; with three states, index 0 goes to 2.
        int i = _currentStateIndex - 1;
        if (i < 0) i = _arrGOStates.Count - 1;
        GameObject go = _arrGOStates[i];        
        GoToState(go);
    }
    
    public virtual void GoToNextState()
    {
        // Wraps past the end to the first state. With three states, index 2 goes to 0, and from -1
        // (no state) it also goes to 0.
        int i = _currentStateIndex + 1;
        if (i >= _arrGOStates.Count) i = 0;
        GameObject go = _arrGOStates[i];        
        GoToState(go);
    }
    
}
