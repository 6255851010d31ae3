// The scenes of the build, in build order. Scenes are not engine files here: each is a builder
// that creates the objects the scene holds and sets their fields as the Inspector would.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
	internal static void Register()
	{
		SceneManager.scenes["Launch"] = Launch;
	}

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static void Launch()
	{
		Make("Main Camera").AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
		Make("GetTextFile").AddComponent<GetTextFile>();
	}
}
