using UnityEngine;

[ExecuteInEditMode]
public class LightingMappingAdd : MonoBehaviour {
	/// <summary>
	/// Replaces all lightmaps with one far lightmap from Resources, in the editor as well.
	/// </summary>
	void Awake () {
		LightmapData[] txts = new LightmapData[1];
		txts[0] = new LightmapData();
		txts[0].lightmapFar = Resources.Load("LightmapFar-0") as Texture2D;
		LightmapSettings.lightmaps = txts;
	}
}
