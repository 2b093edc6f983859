using UnityEngine;

/// <summary>
/// DestroyMonoBehaviours  
/// </summary>
public class DestroyMonoBehaviours : MonoBehaviour {
    /// <summary>
    /// if false - only the first MonoBehaviour on this object is destroyed
    /// </summary>
    public bool destroyAll;

    /// <summary>
    /// Destroy all MonoBehaviours components. This is used in order to disable game logic.  
    /// </summary>
	private void DestroyAllMonoBehaviours() {
		// Passing true also reaches inactive children, and the list includes this component
		// itself, so it is removed too.
		MonoBehaviour[] components = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < components.Length; ++i) {
			if (components [i] != null) {
				// Destroy takes effect at frame end, so other scripts may still get callbacks this
				// frame.
				Object.Destroy (components [i]);
			}
		}
	}

    private void DestroyFirstMonoBehaviour () {
        // The first MonoBehaviour may be this component itself, depending on component order.
        MonoBehaviour component = gameObject.GetComponent<MonoBehaviour>();
        if (component != null) {
            Object.Destroy(component);
        }
    }

	/// <summary>
	/// Running in Awake removes the scripts before their Start can run.
	/// </summary>
	private void Awake(){ 		
		if (destroyAll) {
			DestroyAllMonoBehaviours();
		} else {
            DestroyFirstMonoBehaviour();
        }
	}
}
