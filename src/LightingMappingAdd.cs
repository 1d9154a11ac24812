/*
 * On Awake, in edit mode too, replaces the scene's lightmaps with one far lightmap loaded from
 * Resources.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightingMappingAdd : MonoBehaviour {
	void Awake () {
		LightmapData[] lightmaps = new LightmapData[1];
		lightmaps[0] = new LightmapData();
		lightmaps[0].lightmapFar = Resources.Load("LightmapFar-0") as Texture2D;
		LightmapSettings.lightmaps = lightmaps;
	}
}
