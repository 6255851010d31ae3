// Scene Select.
using UnityEngine;

public static partial class Scenes
{
	static void Select()
	{
		MainCamera();
	}
}
