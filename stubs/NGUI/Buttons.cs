// Replacement for the NGUI plugin: buttons, click events (UICamera, UIEventListener) and EventDelegate.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A button's look state.</summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public State state { get; set; }
}

/// <summary>A button; a disabled one takes no click (see UICamera.Click).</summary>
public class UIButton : UIButtonColor
{
	public string normalSprite;
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; state = value ? State.Normal : State.Disabled; }
	}
}

/// <summary>Scales a button when pressed (nothing to draw here).</summary>
public class UIButtonScale : MonoBehaviour
{
}

/// <summary>Plays an animation on click (nothing to play here).</summary>
public class UIPlayAnimation : MonoBehaviour
{
}

/// <summary>A named parameterless method on a target, called by reflection.</summary>
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the method (public or not, found up the class chain); false when there is none.</summary>
	public bool Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName))
		{
			return false;
		}
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
				| BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
				return true;
			}
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null)
			{
				d.Execute();
			}
		}
	}
}

/// <summary>Turns the OnClick message of its object into the onClick delegate.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	/// <summary>The listener on go, added if missing.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
}

/// <summary>The input side: here only the tap.</summary>
public static class UICamera
{
	/// <summary>Taps go: sends it "OnClick" unless it is missing, inactive or a disabled button.</summary>
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
		{
			return false;
		}
		go.SendMessage("OnClick");
		return true;
	}
}
