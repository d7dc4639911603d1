/*
 * Raises OnFireEvent each time EventFire is invoked, if it has subscribers; EventEnd does nothing.
 */
using UnityEngine;
using System;
public class AnimClipEvent : MonoBehaviour {
	public event Action OnFireEvent;
	void EventFire()
	{
		if (OnFireEvent != null)
		{
			OnFireEvent();
		}
	}
	void EventEnd()
	{

	}
}
