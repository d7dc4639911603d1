/*
 * Turns trigger enter and exit into scene events that carry the other collider and are sent up to
 * the parents.
 */
using UnityEngine;

public class ColliderEventDispatcher : MonoBehaviour {
	void OnTriggerEnter(Collider other)
	{
		SceneEvent.DispatchEvent(this, "OnTriggerEnter", other);
	}

	void OnTriggerExit(Collider other)
	{
		SceneEvent.DispatchEvent(this, "OnTriggerExit", other);
	}
}
