// Replacement for the NGUI plugin: layout helpers (UIGrid, UICenterOnChild) and NGUITools.AddChild.
using UnityEngine;

/// <summary>Lays its active children out in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200;
	public bool repositionNow;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				child.localPosition = new Vector3(0, -i * cellHeight, 0);
				i++;
			}
		}
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
}

/// <summary>Centres one child by moving its own transform; remembers which.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public GameObject mCenteredObject;

	public void CenterOn(Transform target)
	{
		mCenteredObject = target.gameObject;
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(-target.localPosition.x, p.y, p.z);
	}
}

/// <summary>Helpers for building the UI at run time.</summary>
public static class NGUITools
{
	/// <summary>A copy of prefab under parent, at local position 0 and scale 1.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}
}
