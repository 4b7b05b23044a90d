/*
 * Base state object that shows or hides its GameObject tree and reports when a transition
 * finishes. The default transitions switch the tree on or off and raise the completion event at
 * once, within the same call. Subclasses can override them to finish later, as long as they call
 * the completion methods.
 */
using UnityEngine;

public class MJDisplayState : MonoBehaviour
{    
        
    private MJDisplayStateContainer _parentStateContainer;
    public MJDisplayStateContainer parentStateContainer
    {
        get { return _parentStateContainer; }
    }
    
    public delegate void TransitionHandler(MJDisplayState pTarget);
    public event TransitionHandler OnTransitionInComplete;
    public event TransitionHandler OnTransitionOutComplete;
    
    /// <summary>
    /// Set by a container when it registers the state, and null when the method is called with no
    /// argument.
    /// </summary>
    public virtual void AddedToStateMachine(MJDisplayStateContainer pParentStateContainer = null)
    {
        _parentStateContainer = pParentStateContainer;
    }
    
    public virtual void TransitionIn()
    {       
        gameObject.SetActiveRecursively(true);
        TransitionInComplete();        
    }
    
    public virtual void TransitionOut()
    {
        gameObject.SetActiveRecursively(false);
        TransitionOutComplete();        
    }
        
    protected virtual void TransitionInComplete()
    {
        if (OnTransitionInComplete != null) OnTransitionInComplete(this);
    }
    
    protected virtual void TransitionOutComplete()
    {
        if (OnTransitionOutComplete != null) OnTransitionOutComplete(this);
    }
    
    protected virtual void OnAwake()
    {
        
    }
    
    /// <summary>
    /// Forwards to OnAwake, so subclasses extend startup by overriding OnAwake instead of
    /// redefining Awake.
    /// </summary>
    void Awake()
    {
        OnAwake ();
    }   
    
}
