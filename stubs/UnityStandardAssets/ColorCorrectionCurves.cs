// Stand-in for the Standard Assets' colour correction image effect: it keeps its depth curve and
// UpdateParameters evaluates it into the lookup the effect would draw with; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public AnimationCurve zCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        float[] zLookup = new float[256];

        public void UpdateParameters()
        {
            for (int i = 0; i < zLookup.Length; i++)
            {
                zLookup[i] = Mathf.Clamp(zCurve.Evaluate(i / 255f), 0, 1);
            }
        }
    }
}
