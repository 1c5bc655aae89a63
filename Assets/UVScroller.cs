using System;
using UnityEngine;

[Serializable]
public class UVScroller : MonoBehaviour
{
    /// <summary>
    /// Inspector values saved with the object replace these defaults.
    /// </summary>
    public UVScroller()
    {
        this.scrollSpeedU = 0.02f;
        this.scrollSpeedV = 0.02f;
        this.zoomSpeedU = 0.02f;
        this.zoomSpeedV = 0.02f;
        this.zoomMagnitude = 0.8f;
    }

    public virtual void Update()
    {
        // The offset is computed from total time, not accumulated. At 10 s with a speed of 0.02 it
        // is 0.2.
        float offsetU = Time.time * this.scrollSpeedU;
        float offsetV = Time.time * this.scrollSpeedV;
        // Both maps get the same offset, so the bump stays aligned with the main texture.
        this.renderer.material.SetTextureOffset("_BumpMap", new Vector2(offsetU, offsetV));
        this.renderer.material.SetTextureOffset("_MainTex", new Vector2(offsetU, offsetV));
    }

    // Local variables that can be set in the inspector
    public float scrollSpeedU; // speed of scroll in U direction
    public float scrollSpeedV; // speed of scroll in V direction
    public float zoomSpeedU; // Speed in U for sin/cosine zoom
    public float zoomSpeedV; // speed in V for zoom-out
    public float zoomMagnitude; // how much bigger/smaller the zoom gets
}
