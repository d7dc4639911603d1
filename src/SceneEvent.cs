/*
 * Packs a sender, a type and arguments into an event and sends it as an OnSceneEvent message to
 * the sender's object and its parents. Sending does not fail when nothing receives the message.
 */
using UnityEngine;

public class SceneEvent
{
	public Component sender;	// 发送者
	public string type;		// 类型
	public object[] args;		// 附加参数

	public override string ToString ()
	{
		return string.Format("sender:{0}, type:{1}, args:{2}", sender, type, args);
	}

	public static void DispatchEvent(Component sender, string type, params object[] args)
	{
		SceneEvent e = new SceneEvent();
		e.sender = sender;
		e.type = type;
		e.args = args;
		sender.SendMessageUpwards("OnSceneEvent", e, SendMessageOptions.DontRequireReceiver);
	}
}
