/*
 * Adds components to objects made with Add, then drives them with Engine.Frame or SendMessage and
 * checks camera placement, animation speed and raised events. Objects go through the Scene base so
 * its Dispose destroys them after each test. The camera and animation checks depend on how many
 * frames have run before each assertion.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

// Jobs 12 to 15: components placed on a scene's objects and driven by the engine's messages.
public class ComponentTests : Scene
{
	/// <summary>
	/// Compares by distance instead of equality because positions come from float trigonometry and
	/// easing; 0.001 absorbs rounding but still catches a misplaced camera.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.001f);
	}

	[Fact]
	public void LockViewCamera_EasesToItsAngleAndDistanceAtOnceAfterSetNoAnim()
	{
		GameObject target = Add("target");
		target.transform.position = new Vector3(2, 0, 3);
		LockViewCameraController cam = Add("camera").AddComponent<LockViewCameraController>();
		cam.target = target.transform;
		// Turned 40 degrees down and 45 around: forward is (sin45 cos40, -sin40, cos45 cos40).
		Vector3 forward = new Vector3(0.541675f, -0.642788f, 0.541675f);
		// The goal sits 10 units back along forward from a point 1.5 above the target, so for a
		// target at (2,0,3) it is (2,1.5,3) minus 10 times forward.
		Vector3 want = new Vector3(2, 1.5f, 3) - 10 * forward;

		Engine.Frame(0.02f);
		float left = Vector3.Distance(cam.transform.position, want);
		float start = Vector3.Distance(new Vector3(0, 0, 0), want);
		// One 0.02 s frame from the origin must close between 0.23 and 0.25 of the starting
		// distance, so the camera eases toward the goal instead of jumping there.
		Assert.InRange(left, start - 0.25f, start - 0.23f);
		// Fifty more frames, one second of frame time, let the easing settle on both the goal
		// position and the facing.
		for (int i = 0; i < 50; i++)
			Engine.Frame(0.02f);
		Near(want, cam.transform.position);
		Near(forward, cam.transform.forward);

		target.transform.position = new Vector3(-4, 1, 0);
		// After the target moves, SetNoAnim makes the very next frame land on (-4,2.5,0) minus 10
		// forward with no easing.
		cam.SetNoAnim();
		Engine.Frame(0.02f);
		Near(new Vector3(-4, 2.5f, 0) - 10 * forward, cam.transform.position);
	}

	[Fact]
	public void AdjustAnimation_SpeedReachesDefaultClipOnceItPlays()
	{
		GameObject go = Add("model");
		Animation anim = go.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "walk" };
		go.AddComponent<AdjustAnimation>().speed = 2;
		Engine.Frame(0.02f);
		// Before Play the clip state still has speed 1; the speed of 2 shows up only after a frame
		// with the clip playing.
		Assert.Equal(1f, anim["walk"].speed);
		anim.Play();
		Engine.Frame(0.02f);
		Assert.Equal(2f, anim["walk"].speed);
	}

	[Fact]
	public void AnimClipEvent_EventFireRaisesOnFireEvent()
	{
		GameObject go = Add("model");
		int fired = 0;
		go.AddComponent<AnimClipEvent>().OnFireEvent += () => fired++;
		go.SendMessage("EventFire", null);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void ColliderEventDispatcher_TriggersReachListenerOnParent()
	{
		GameObject parent = Add("parent");
		GameObject child = Add("child");
		child.transform.parent = parent.transform;
		ColliderEventDispatcher dispatcher = child.AddComponent<ColliderEventDispatcher>();
		Collider other = Add("other").AddComponent<Collider>();
		List<string> got = new List<string>();
		// The listener sits on the parent and the dispatcher on the child, so events must travel
		// up the hierarchy, carrying the dispatcher as sender and the other collider as first
		// argument, in the order they were sent.
		parent.AddComponent<SceneEventListener>().OnSceneEventEvent += (listener, e) => {
			Assert.Same(dispatcher, e.sender);
			Assert.Same(other, e.args[0]);
			got.Add(e.type);
		};
		child.SendMessage("OnTriggerEnter", other);
		child.SendMessage("OnTriggerExit", other);
		Assert.Equal(new[] { "OnTriggerEnter", "OnTriggerExit" }, got);
	}

	[Fact]
	public void TestMem_LoadsUnloadsAndLoadsTheBundleAgain()
	{
		// TestMem's URL names a Windows drive; read here, it is a folder below the working folder.
		string path = "F:/svnproj/mobile_mmo/res_url/share_assetbundles/android/images/boxs.ab";
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		try
		{
			// Writes a zip with one entry whose name matches the texture that the output check
			// looks for.
			using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
				zip.CreateEntry("bg_box01_x.png");
			Add("test").AddComponent<TestMem>();
			// Three frames run before the output must hold the texture line and no Exception text.
			Engine.Frame(0.02f);
			Engine.Frame(0.02f);
			Engine.Frame(0.02f);
		}
		finally
		{
			Directory.Delete("F:", true);
		}
		Assert.Contains("get tex, tex:bg_box01_x", Output);
		Assert.DoesNotContain("Exception", Output);
	}
}
