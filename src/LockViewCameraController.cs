/*
 * Keeps the camera at a fixed angle and distance from a target and eases it there each frame. A
 * helper object is placed at the raised target point, turned by angle_x and then angle_y, and
 * moved back by distance. The camera then moves toward the helper and looks at the target.
 */
using UnityEngine;

public class LockViewCameraController : MonoBehaviour
{
	public Transform target;
	public float speed = 12f;
	public float offset_y = 1.5f;
	public float angle_y = 45f;
	public float angle_x = 40f;
	public float distance = 10f;
	GameObject _want_pos;
	Transform _my_trans;
	Transform _want_trans;
	bool _no_anim = false;

	void Awake()
	{
		_want_pos = new GameObject("CameraWantPos");
		DontDestroyOnLoad(_want_pos);
		_my_trans = transform;
		_want_trans = _want_pos.transform;
	}

	void OnDestroy()
	{
		Destroy(_want_pos);
	}

	public void SetNoAnim()
	{
		_no_anim = true;
	}

	void LateUpdate()
	{
		if (!target)
		{
			return;
		}

		Vector3 target_pos = target.position;
		target_pos.y += offset_y;
		_want_trans.position = target_pos;
		_want_trans.LookAt(target_pos + Vector3.forward);
		_want_trans.Rotate(Vector3.right * angle_x, Space.World);
		_want_trans.Rotate(Vector3.up * angle_y, Space.World);
		_want_trans.position -= distance * _want_trans.forward;
		Vector3 want_pos = _want_trans.position;

		Debug.DrawLine(want_pos, target_pos, Color.green);

		Vector3 pos;
		if (_no_anim)
		{
			pos = want_pos;
			_no_anim = false;
		}
		else if (Time.deltaTime == 0)
		{
			pos = _my_trans.position;
		}
		else
		{
			Vector3 my_pos = _my_trans.position;
			float d = Vector3.Distance(my_pos, want_pos);
			float time = d / speed;
			// The fraction is deltaTime*speed/d, so the camera covers about speed units per
			// second: for d=6, speed=12 and deltaTime=0.02 it is 0.04.
			pos = Vector3.Lerp(my_pos, want_pos, Time.deltaTime / time);
		}
		_my_trans.position = pos;
		_my_trans.LookAt(target_pos);
	}
}
