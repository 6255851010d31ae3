// Small working replacement for the NGUI interface library's widgets, buttons, scroll views and
// click delivery, written from what the project's scripts call. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Horizontal;
	public Flip flip = Flip.Nothing;
	public bool invert;

	float fill = 1f;

	public float fillAmount
	{
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UISprite : UIBasicSprite { }

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool buttonEnabled = true;

	public bool isEnabled
	{
		get { return enabled && buttonEnabled; }
		set { buttonEnabled = value; }
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int activeHeight = Screen.height;

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void OnDestroy() { list.Remove(this); }
}

public class UIPanel : MonoBehaviour { }

public class UIScrollBar : MonoBehaviour { }

/// <summary>A swipe across its enabled BoxCollider moves it along x.</summary>
public class UIScrollView : MonoBehaviour
{
	Vector3 startPosition;
	bool hasStart;

	void Awake()
	{
		startPosition = transform.localPosition;
		hasStart = true;
	}

	public void ResetPosition()
	{
		if (hasStart)
			transform.localPosition = startPosition;
	}

	internal void Drag(float dx)
	{
		Vector3 p = transform.localPosition;
		p.x += dx;
		transform.localPosition = p;
	}
}

/// <summary>Lays its active children in a row, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(cellWidth * i++, 0, 0);
	}
}

/// <summary>Centres the scroll view above it on the child nearest to the view's centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public void Recenter()
	{
		UIScrollView view = null;
		for (Transform t = transform; t != null && view == null; t = t.parent)
			view = t.GetComponent<UIScrollView>();
		if (view == null)
			return;
		Transform best = null;
		float bestOffset = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
				continue;
			float offset = view.transform.parent.InverseTransformPoint(child.position).x;
			if (best == null || Mathf.Abs(offset) < Mathf.Abs(bestOffset))
			{
				best = child;
				bestOffset = offset;
			}
		}
		if (best != null)
			view.Drag(-bestOffset);
	}
}

/// <summary>
/// While it plays, steps the UI2DSprite or SpriteRenderer of its own object through frames at
/// framerate a second, and stops on the last frame unless it loops. Enabling it starts it.
/// </summary>
public class UI2DSpriteAnimation : MonoBehaviour
{
	public Sprite[] frames = new Sprite[0];
	public bool loop = true;

	int framerate = 20;
	bool playing;
	int index;
	float elapsed;

	void OnEnable()
	{
		Play();
	}

	public void Play()
	{
		enabled = true;
		playing = true;
		index = 0;
		elapsed = 0;
		ShowFrame();
	}

	void Update()
	{
		if (!playing)
			return;
		elapsed += Time.deltaTime;
		while (playing && elapsed >= 1f / framerate)
		{
			elapsed -= 1f / framerate;
			if (index + 1 < frames.Length)
				index++;
			else if (loop)
				index = 0;
			else
				playing = false;
			ShowFrame();
		}
	}

	void ShowFrame()
	{
		if (frames.Length == 0)
			return;
		UI2DSprite sprite = GetComponent<UI2DSprite>();
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (sprite != null)
			sprite.sprite2D = frames[index];
		else if (spriteRenderer != null)
			spriteRenderer.sprite = frames[index];
	}
}

/// <summary>Delivers the host's presses to the interface, as NGUI's event camera does.</summary>
public static class UICamera
{
	/// <summary>
	/// A click reaches an object only through an enabled BoxCollider, and a UIButton there only
	/// while it is enabled; it runs the button's onClick and every OnClick of the object.
	/// </summary>
	public static bool Click(GameObject target)
	{
		if (target == null || !target.activeInHierarchy)
			return false;
		BoxCollider collider = target.GetComponent<BoxCollider>();
		if (collider == null || !collider.enabled)
			return false;
		UIButton button = target.GetComponent<UIButton>();
		if (button != null)
		{
			if (!button.isEnabled)
				return false;
			foreach (EventDelegate d in button.onClick.ToArray())
				d.Execute();
		}
		target.SendMessage("OnClick");
		return true;
	}

	/// <summary>A drag moves every scroll view whose BoxCollider is enabled.</summary>
	public static void Drag(Vector3 from, Vector3 to)
	{
		foreach (UIScrollView view in Object.FindObjectsOfType<UIScrollView>())
		{
			BoxCollider collider = view.GetComponent<BoxCollider>();
			if (collider != null && collider.enabled)
				view.Drag(to.x - from.x);
		}
	}
}
