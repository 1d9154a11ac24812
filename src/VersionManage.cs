using UnityEngine;

/// <summary>
/// This edition's settings, filled in the scene: season, scene names, task icons and pictures.
/// </summary>
public class VersionManage : MonoBehaviour
{
	public static VersionManage _instance;
	public bool Spring;
	public bool Summer;
	public bool Antumn;
	public bool Winter;
	public string[] SceneName;
	public string[] taskAtlasname;
	public Texture2D[] SceneBigPicture;
	public Texture2D[] ScenepvpPicture;

	public static VersionManage Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}
}
