/*
 * Scrolls the shared material's main texture down by 0.5 UV per second, which moves it on every
 * renderer using that material.
 */
using UnityEngine;

public class UVMove : MonoBehaviour {

	void Update () {
        Vector2 offset = renderer.sharedMaterial.GetTextureOffset("_MainTex");
        offset.y -= 0.5f * Time.deltaTime;
        renderer.sharedMaterial.SetTextureOffset("_MainTex",offset);
	}
}
