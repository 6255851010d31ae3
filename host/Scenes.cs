// The scenes of the build, in build order. Scenes are not engine files here: each is a builder
// that creates the objects the scene holds and sets their fields as the Inspector would, with
// blank placeholder sprites and sounds.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
	internal static void Register()
	{
		SceneManager.scenes["Launch"] = Launch;
		SceneManager.scenes["Start"] = Start;
		SceneManager.scenes["Select"] = Select;
		SceneManager.scenes["Game"] = Game;
		SceneManager.scenes["Tutorial"] = Tutorial;
		SceneManager.scenes["FlatHexTest"] = FlatHexTestScene;
		SceneManager.scenes["FlatBrickTest"] = FlatBrickTestScene;
		SceneManager.scenes["FlatRhombTest"] = FlatRhombTestScene;
		SceneManager.scenes["DiffusionHex"] = DiffusionHexScene;
		SceneManager.scenes["HexWorld"] = HexWorldScene;
		SceneManager.scenes["PrimsAlgorithmHex"] = PrimsAlgorithmHexScene;
	}

	/// <summary>An object in the scene, under a parent if one is given.</summary>
	static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>A prefab: kept out of the scene's lifecycle and lookups; Instantiate brings copies in.</summary>
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.asset = true;
		return go;
	}

	/// <summary>A blank placeholder sprite of 100 by 100 pixels (one world unit).</summary>
	static Sprite Blank(string name)
	{
		return new Sprite(name, 100, 100);
	}

	/// <summary>A blank placeholder sound of the given length in seconds.</summary>
	static AudioClip Clip(string name, float length = 0.5f)
	{
		return new AudioClip(name, length);
	}

	static void MainCamera()
	{
		Make<Camera>("Main Camera").transform.localPosition = new Vector3(0, 0, -10);
	}

	static void Launch()
	{
		MainCamera();
		Make<GetTextFile>("GetTextFile");
	}
}
