/*
 * Eases a transform's local scale from start to target over duration with a sine ease-out,
 * yielding between steps; at half the duration, sin(π/4) ≈ 0.71 of the way.
 */
using System.Threading.Tasks;
using UnityEngine;

public static class ScaleAsyncTransform
{
    public static async Task VisualScale(this Transform transf, Vector3 start, Vector3 target, float duration = 0.15f)
    {
        float timer = 0.0f;

        while (timer <= duration && transf != null)
        {
            transf.localScale = Vector3.Lerp(start, target, Mathf.Sin(Mathf.PI / 2 * timer / duration));
            timer += Time.deltaTime;
            await Task.Yield();
        }

        // The loop can stop short of target, so the scale is set exactly here, unless the
        // transform was destroyed.
        if (transf != null)
            transf.localScale = target;
    }
}
