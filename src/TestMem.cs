/*
 * Runs a coroutine on Start to check asset bundle memory behaviour. It loads a bundle from a local
 * file URL and takes a texture from it. It then unloads the bundle with false, so loaded assets
 * survive. Finally it reloads the bundle, destroys the old texture and loads the texture again,
 * logging the objects at each step.
 */
using UnityEngine;
using System.Collections;

public class TestMem : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(TestDestroy());
	}
	
	IEnumerator TestDestroy () {
        string path = "file:///F:/svnproj/mobile_mmo/res_url/share_assetbundles/android/";
        string url = path + "images/boxs.ab";
        WWW www = new WWW(url);
        yield return www;
        AssetBundle ab = www.assetBundle;
        Texture2D tex = ab.Load("bg_box01_x") as Texture2D;
        tex.hideFlags = HideFlags.DontSave;
        Log.LogInfo("load, www:{0}, ab:{1}, tex:{2}", www, ab, tex);

        ab.Unload(false);
        www.Dispose();
        Log.LogInfo("unload www & ab, www:{0}, ab:{1}, tex:{2}", www, ab, tex);

        www = new WWW(url);
        yield return www;
        ab = www.assetBundle;
        GameObject.DestroyImmediate(tex, true);
        Log.LogInfo("load2, www:{0}, ab:{1}", www, ab);

        tex = ab.Load("bg_box01_x") as Texture2D;
        Log.LogInfo("get tex, tex:{0}", tex);

    }
}
