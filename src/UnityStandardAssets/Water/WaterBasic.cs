/*
 * Scrolls water waves each frame, in edit mode too. Each WaveSpeed component, times Time.time/20
 * and _WaveScale, is wrapped into 0..1 and written to _WaveOffset on the shared material.
 */
using UnityEngine;
namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        private void Update()
        {
            var waterRenderer = GetComponent<Renderer>();
            if (!waterRenderer)
                return;

            var mat = waterRenderer.sharedMaterial;
            if (!mat)
                return;

            var v = mat.GetVector("WaveSpeed");
            var scale = mat.GetFloat("_WaveScale");
            var t = (Time.time/20);
            // For example, x speed 2, time 100 and scale 0.5 give 2*(5*0.5)=5, which Repeat wraps
            // to 0.
            var offsetClamped = new Vector4(Mathf.Repeat(v.x*(t*scale), 1), Mathf.Repeat(v.y*(t*scale), 1),
                Mathf.Repeat(v.z*(t*scale), 1), Mathf.Repeat(v.w*(t*scale), 1));
            mat.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
