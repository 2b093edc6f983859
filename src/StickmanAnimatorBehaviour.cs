/*
 * Holds the animated object in place while a state plays, but only when tracking is on. Entering a
 * state with tracking on captures the position and rotation of the animator's Transform, and
 * Unity's OnStateMove writes them back. All the virtual capture methods repeat that capture, and
 * all the restore methods repeat that write-back. A single trackChanges flag, read and written
 * through many equivalent accessors, gates both sides. A restore does nothing until some capture
 * has run.
 */
using System.Diagnostics;
using UnityEngine;

public class StickmanAnimatorBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// Every getter, setter and the TrackChanges property reads or writes this one flag, so any of
    /// them can switch capture and restore together.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool trackChanges;

    /// <summary>
    /// Stays null until the first capture with tracking on, and nothing clears it afterwards. Once
    /// set, a later restore writes the last captured pose, even if tracking was switched off and on
    /// again with no new capture.
    /// </summary>
    private Transform _transform;

    private Vector3 transformPosition;

    private Quaternion transformRotation;

    /// <summary>
    /// This method, ResetTransform, ApplyStoredTransform, RevertTransform and OnStateMove share one
    /// rule: they write the stored pose back only when a Transform was captured and tracking is on
    /// at the moment of the call.
    /// </summary>
    public virtual void RestoreTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_transform == null)
        {
            
        }
        else if (ShouldTrack())
        {
            _transform.position = transformPosition;
            _transform.rotation = transformRotation;
        }
        else
        {
            
        }
    }

    public bool IsTracking()
    {
        return trackChanges;
    }

    public bool GetTrackChanges()
    {
        return trackChanges;
    }

    /// <summary>
    /// Fetches the Transform from the animator's GameObject and copies its world position and
    /// rotation, as each of the other capture methods does. With tracking off, the previous
    /// snapshot is left untouched.
    /// </summary>
    public virtual void SaveTransformState(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (ShouldTrack())
        {
            _transform = animator.GetComponent<Transform>();
            transformPosition = _transform.position;
            transformRotation = _transform.rotation;
        }
        else
        {
            
        }
    }

    public void SetTrackChanges(bool value)
    {
        trackChanges = value;
    }

    public virtual void StoreTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (GetTracking())
        {
            _transform = animator.GetComponent<Transform>();
            transformPosition = _transform.position;
            transformRotation = _transform.rotation;
        }
        else
        {
            
        }
    }

    /// <summary>
    /// Unity calls this when the state starts. If tracking is off here but switched on later, there
    /// is no snapshot, so the restores stay no-ops.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (TrackChanges)
        {
            _transform = animator.GetComponent<Transform>();
            transformPosition = _transform.position;
            transformRotation = _transform.rotation;
        }
        else
        {
            
        }
    }

    public bool ShouldTrack()
    {
        return trackChanges;
    }

    public virtual void RecordTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (IsTracking())
        {
            _transform = animator.GetComponent<Transform>();
            transformPosition = _transform.position;
            transformRotation = _transform.rotation;
        }
        else
        {
            
        }
    }

    /// <summary>
    /// Unity calls this during root-motion handling for the state. Overwriting position and
    /// rotation here cancels any movement the state applied since entry, which pins the object at
    /// its entry pose.
    /// </summary>
    public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_transform == null)
        {
            
        }
        else if (TrackChanges)
        {
            _transform.position = transformPosition;
            _transform.rotation = transformRotation;
        }
        else
        {
            
        }
    }

    public bool IsTrackingChanges()
    {
        return trackChanges;
    }

    public virtual void RememberTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (TrackChanges)
        {
            _transform = animator.GetComponent<Transform>();
            transformPosition = _transform.position;
            transformRotation = _transform.rotation;
        }
        else
        {
            
        }
    }

    public virtual void SnapshotTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (TracksChanges())
        {
            _transform = animator.GetComponent<Transform>();
            transformPosition = _transform.position;
            transformRotation = _transform.rotation;
        }
        else
        {
            
        }
    }

    public virtual void CacheTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (GetTracking())
        {
            _transform = animator.GetComponent<Transform>();
            transformPosition = _transform.position;
            transformRotation = _transform.rotation;
        }
        else
        {
            
        }
    }

    public bool TracksChanges()
    {
        return trackChanges;
    }

    /// <summary>
    /// The same switch as the methods around it. Changing it in the middle of a state takes effect
    /// on the next OnStateMove call.
    /// </summary>
    public bool TrackChanges
    {
        get
        {
            return trackChanges;
        }
        set
        {
            trackChanges = value;
        }
    }

    public void SetTracking(bool value)
    {
        trackChanges = value;
    }

    public virtual void ResetTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_transform == null)
        {
            
        }
        else if (TracksChanges())
        {
            _transform.position = transformPosition;
            _transform.rotation = transformRotation;
        }
        else
        {
            
        }
    }

    public virtual void ApplyStoredTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_transform == null)
        {
            
        }
        else if (TrackChanges)
        {
            _transform.position = transformPosition;
            _transform.rotation = transformRotation;
        }
        else
        {
            
        }
    }

    public void SetTrackingEnabled(bool value)
    {
        trackChanges = value;
    }

    public virtual void RevertTransform(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_transform == null)
        {
            
        }
        else if (GetTrackChanges())
        {
            _transform.position = transformPosition;
            _transform.rotation = transformRotation;
        }
        else
        {
            
        }
    }

    public bool GetTracking()
    {
        return trackChanges;
    }

    public void UpdateTracking(bool value)
    {
        trackChanges = value;
    }

    public void ApplyTracking(bool value)
    {
        trackChanges = value;
    }
}
