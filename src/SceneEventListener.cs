/*
 * Re-raises OnSceneEvent messages that reach this object as OnSceneEventEvent, passing the
 * listener along with the event.
 */
using System;
using UnityEngine;

public class SceneEventListener : MonoBehaviour
{
	public event Action<SceneEventListener, SceneEvent> OnSceneEventEvent;
	void OnSceneEvent(SceneEvent e)
	{
		if (OnSceneEventEvent != null)
		{
			OnSceneEventEvent(this, e);
		}
	}
}
