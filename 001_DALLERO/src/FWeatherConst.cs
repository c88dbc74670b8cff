/*
 * Publishes the snow texture to all shaders on Awake and exposes the latest live instance through
 * a static field, which is cleared when that object is destroyed.
 */
using UnityEngine;

public class FWeatherConst : MonoBehaviour
{

    public Texture2D SnowTexture;
    public float snowStartHeight = -60.0f;
    public float snowPowerTex0 = 1.0f;
    public float snowPowerTex1 = 1.0f;
    public float snowPowerTex2 = 1.0f;
    public float snowPowerTex3 = 1.0f;
    public float snowShininess = 0.15f;
    public float SnowTile = 10.0f;//雪地的长宽比例

    void Awake()
    {
        if (SnowTexture)
            Shader.SetGlobalTexture("_SnowTexture", SnowTexture);
        //默认为0
        Shader.SetGlobalFloat("_SnowAmount", 0);

        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }


    public static FWeatherConst instance = null;
}
