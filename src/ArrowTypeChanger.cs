using UnityEngine;

/// <summary>
/// Shows one character of its set and hides the others.
/// </summary>
public class ArrowTypeChanger : MonoBehaviour
{
	public GameObject[] characters;

	public GameObject ChangeArrow(int index, bool show)
	{
		for (int i = 0; i < characters.Length; i++)
		{
			characters[i].SetActive(i == index && show);
		}
		return characters[index];
	}
}
