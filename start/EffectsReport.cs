/*
 * Builds one line of text that lists the visual effects now applied under a canvas, plus a few
 * scene-wide objects. Describe walks every transform under the canvas and gathers a tag for each
 * effect it notices on it. It then adds the trajectory dots' alphas and the camera view with the
 * strike particles' position. The number method formats every figure the same way.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen effects as text: what is scaled, turned, faded or recoloured on the active screens, the
/// strikes counter's place, the tutorial dots' alphas, the camera view and the strike particles' place.
/// </summary>
public static class EffectsReport
{
    public static string Describe(Transform i_Canvas)
    {
        List<string> effects = new List<string>();
        // GetComponentsInChildren includes the canvas itself and, with no argument, skips inactive
        // objects, so hidden screens add nothing.
        foreach (Transform item in i_Canvas.GetComponentsInChildren<Transform>())
        {
            List<string> parts = new List<string>();
            // The squared tolerance allows drift of about 0.001 per axis, and only x is printed,
            // so (1.2, 1.2, 1) reads "scale 1.20".
            if ((item.localScale - Vector3.one).sqrMagnitude > 1e-6f)
            {
                parts.Add("scale " + number(item.localScale.x));
            }
            if (Quaternion.Angle(item.localRotation, Quaternion.identity) > 0.01f)
            {
                parts.Add("turned " + number(Quaternion.Angle(item.localRotation, Quaternion.identity)));
            }
            CanvasGroup group = item.GetComponent<CanvasGroup>();
            // A group at 0.999 or more counts as opaque and is left out.
            if (group != null && group.alpha < 0.999f)
            {
                parts.Add("alpha " + number(group.alpha));
            }
            // Position is only reported for the strikes counter and aspect-ratio-placed objects.
            if (item.GetComponent<LevelsUpdater>() != null || item.GetComponent<PositionByAspectRatio>() != null)
            {
                parts.Add("at " + number(item.localPosition.x) + "," + number(item.localPosition.y));
            }
            TweenHUE hue = item.GetComponent<TweenHUE>();
            if (hue != null && hue.Outline != null && hue.Outline.enabled)
            {
                parts.Add("outline #" + ColorUtility.ToHtmlStringRGB(hue.Outline.effectColor));
            }
            // Objects with no effect add no entry, so an untouched canvas yields just "Effects: "
            // and a newline.
            if (parts.Count > 0)
            {
                effects.Add(item.name + " " + string.Join(" ", parts));
            }
        }
        foreach (DotsTrajectoryBolding dots in Object.FindObjectsOfType<DotsTrajectoryBolding>())
        {
            effects.Add(dots.name + " alphas " + string.Join(" ", dots.Renderers.Select(r => number(r.material.color.a))));
        }
        CameraManager camera = Singleton<CameraManager>.Instance;
        if (camera != null && camera.StrikesParticles != null)
        {
            Vector3 particles = camera.StrikesParticles.transform.position;
            effects.Add("view " + camera.CameraType + ", strike particles at " + number(particles.x) + "," + number(particles.y) + "," + number(particles.z));
        }
        return "Effects: " + string.Join(" | ", effects) + System.Environment.NewLine;
    }

    private static string number(float i_Value)
    {
        // The invariant culture always uses a dot, so 0.5 gives "0.50" on any device locale.
        return i_Value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
