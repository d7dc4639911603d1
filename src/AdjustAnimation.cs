/*
 * Applies the public speed to the Animation's default clip, only while that clip plays and only
 * when the value has changed.
 */
using UnityEngine;

public class AdjustAnimation : MonoBehaviour
{
	Animation mAnim;
	public float speed = 1f;  // 动画播放速度
	private float _last_speed = 1f;  // 上次设置的动画播放速度
	string _name = string.Empty;  // 动画名字

	void Start ()
	{
		mAnim = gameObject.animation;
		_name = mAnim.clip.name;
	}
	
	void Update ()
	{
		// 動畫播放速度有变化 并且 当前帧动画已经开始播放
		if (speed != _last_speed && mAnim.IsPlaying(_name))
		{
			mAnim[_name].speed = speed;
			// This is recorded only after the speed is applied, so a change made while the clip is
			// stopped waits until it plays.
			_last_speed = speed;
		}
	}
}
