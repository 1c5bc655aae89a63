/*
 * Draws one half-transparent black line in screen pixels from beginPos to endPos after its camera
 * renders, using a shared material built once from an inline shader.
 */
using System;
using UnityEngine;

[Serializable]
public class LineRender : MonoBehaviour
{
    public static Material lineMaterial;

    public Vector3 beginPos;

    public Vector3 endPos;

    public static void CreateLineMaterial()
    {
        // Lazily built once and shared by all instances through the static field. The hide flags
        // keep it out of the hierarchy and out of saving and unloading.
        if (!lineMaterial)
        {
            lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" + "SubShader { Pass { " + "    Blend SrcAlpha OneMinusSrcAlpha " + "    ZWrite Off Cull Off Fog { Mode Off } " + "    BindChannels {" + "      Bind \"vertex\", vertex Bind \"color\", color }" + "} } }");
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    public virtual void OnPostRender()
    {
        GL.PushMatrix();
        // A pixel matrix makes beginPos and endPos screen pixel coordinates. PushMatrix and
        // PopMatrix restore the previous matrices afterwards.
        GL.LoadPixelMatrix();
        CreateLineMaterial();
        lineMaterial.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(new Color(0f, 0f, 0f, 0.5f));
        GL.Vertex3(beginPos.x, beginPos.y, beginPos.z);
        GL.Vertex3(endPos.x, endPos.y, endPos.z);
        GL.End();
        GL.PopMatrix();
    }
}
