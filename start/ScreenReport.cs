/*
 * Turns the current frame into plain text. With a GUIManager it walks the active screens under the
 * canvas, then adds effects, score and input state, and the current lane's ball, pins, diamonds
 * and aim dots. Without one it lists only line renderers. Everything is read from singletons and
 * the scene at call time, and nothing is kept between calls.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the player would see, as text: the active screens with their texts, the input state and
/// the current lane (ball, pins standing, diamonds).
/// </summary>
public static class ScreenReport
{
    public static string Describe()
    {
        StringBuilder report = new StringBuilder();
        GUIManager gui = Singleton<GUIManager>.Instance;
        // Without a GUIManager the report holds one line per LineRenderer and ends here.
        if (gui == null)
        {
            foreach (LineRenderer line in Object.FindObjectsOfType<LineRenderer>())
            {
                Vector3[] points = Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();
                // These are the first point and the point with the largest z; an empty line skips
                // this, as points[0] needs a point.
                string ends = points.Length > 0 ? " from " + vector(points[0]) + " farthest " + vector(points.OrderBy(p => p.z).Last()) : string.Empty;
                report.AppendLine(string.Format("{0}: line of {1} points{2}, ball at {3}", line.name, line.positionCount, ends, vector(line.transform.position)));
            }
            return report.ToString();
        }

        Transform canvas = gui.transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            Transform screen = canvas.GetChild(i);
            // Screens that are inactive themselves or through a parent, and TouchSurface, are
            // skipped.
            if (!screen.gameObject.activeInHierarchy || screen.name == "TouchSurface")
            {
                continue;
            }
            report.AppendLine("[" + screen.name + "]");
            // GetComponentsInChildren returns only components on active objects, and empty or
            // fully transparent texts are dropped too.
            foreach (Text text in screen.GetComponentsInChildren<Text>())
            {
                if (!string.IsNullOrEmpty(text.text) && text.color.a > 0f)
                {
                    report.AppendLine(string.Format("  {0}: {1}", text.name, text.text));
                }
            }
            TutorialManager tutorial = screen.GetComponent<TutorialManager>();
            if (tutorial != null)
            {
                Transform stage1 = Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage1, stage2 = Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage2;
                GameObject[] hints = { tutorial.SwipeHand1, tutorial.Stripes1Mask.transform.parent.gameObject, tutorial.SwipeHand2,
                    tutorial.Stripes2Mask.transform.parent.gameObject, stage1.gameObject, stage2.gameObject };
                report.AppendLine("  stage " + tutorial.TutorialStage + ", hints: " + string.Join(" ", hints.Where(h => h.activeInHierarchy).Select(h => h.name)));
            }
            foreach (Image image in screen.GetComponentsInChildren<Image>())
            {
                // && binds before ||, so a ProfileImage with a sprite always counts, while other
                // images count only with an Avatar and no AvatarSelector.
                if (image.sprite != null && (image.name == "ProfileImage" || image.GetComponent<Avatar>() != null && image.GetComponent<AvatarSelector>() == null))
                {
                    Outline outline = image.transform.parent.GetComponent<Outline>();
                    // An empty sprite name prints as (photo), and an enabled Outline on the parent
                    // adds (outlined row).
                    report.AppendLine(string.Format("  {0}: picture {1}{2}", image.transform.parent.name + "/" + image.name, image.sprite.name == string.Empty ? "(photo)" : image.sprite.name,
                        outline != null && outline.enabled ? " (outlined row)" : string.Empty));
                }
            }
            foreach (Button button in screen.GetComponentsInChildren<Button>())
            {
                // Listed buttons share one line, each in parentheses, and the AppendLine below
                // ends that line even when no button is listed.
                if (button.enabled && button.interactable && button.GetComponent<PlayButtonSound>() != null)
                {
                    ItemBehaviour tile = button.GetComponent<ItemBehaviour>();
                    report.Append("  (" + button.name + (tile != null && tile.Selector.enabled ? " selected" : "") + ")");
                }
            }
            report.AppendLine();
        }

        if (Singleton<AdsManager>.Instance.CrossPromotionAd.activeSelf)
        {
            report.AppendLine("[CrossPromotionAd]");
        }

        report.Append(EffectsReport.Describe(canvas));
        GameManager game = Singleton<GameManager>.Instance;
        DataManager data = Singleton<DataManager>.Instance;
        report.AppendLine(string.Format("State: {0}  Input: {1}  Strikes: {2}  Best: {3}  Diamonds: {4} (this round {5})",
            game.CurrentInputState, game.InputMode, data.CurrentStrikes, data.StrikesBest, data.Diamonds, data.CurrentDiamonds));
        Game lane = game.CurrentGame;
        report.AppendLine(string.Format("Lane {0}: ball at {1} speed {2}", lane.name, vector(lane.BowlingBall.transform.position),
            lane.BowlingBall.Rigidbody.velocity.magnitude.ToString("0.00", CultureInfo.InvariantCulture)));
        // shown lists active children, pins show - without a PinPool, and the dot colour is the
        // first dot's material colour as eight RGBA hex digits.
        report.AppendLine(string.Format("  look: ball {0}, lane {1}, pins {2}, dots #{3}", shown(lane.BowlingBall.transform), shown(lane.transform.Find("Lanes")),
            lane.PinPool != null ? shown(lane.PinPool.Pins[0].transform) : "-", ColorUtility.ToHtmlStringRGBA(Singleton<TrajectoryDesigner>.Instance.Dots[0].GetComponent<MeshRenderer>().material.color)));
        if (lane.PinPool != null)
        {
            Pin[] pins = lane.PinPool.Pins.Where(p => p.gameObject.activeInHierarchy).ToArray();
            // Only active pins count: 10 active with 3 down gives pins standing 7 of 10, then each
            // pin as x (down) or | (standing) with its position.
            report.AppendLine(string.Format("  pins standing {0} of {1}, down this round {2}/{3}: {4}", pins.Count(p => !p.IsDown), pins.Length,
                game.PinsDown, lane.PinsNumberToHit, string.Join(" ", pins.Select(p => (p.IsDown ? "x" : "|") + vector(p.transform.position)))));
        }
        // Counts diamonds from both lists that are active and not yet collected.
        int diamonds = lane.Diamonds1.Concat(lane.Diamonds2).Count(d => d.gameObject.activeInHierarchy && !d.IsCollected);
        report.AppendLine("  diamonds on the lane: " + diamonds);
        TrajectoryDesigner dots = Singleton<TrajectoryDesigner>.Instance;
        if (dots != null && dots.IsEnabled)
        {
            report.AppendLine("  aim dots: " + string.Join(" ", dots.Dots.Where(d => d.gameObject.activeInHierarchy).Select(d => vector(d.position))));
        }
        return report.ToString();
    }

    private static string shown(Transform i_Parent)
    {
        // Gives the names of direct children whose own active flag is set, joined by +, as A+B;
        // the result is empty when none is set.
        return string.Join("+", i_Parent.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    private static string vector(Vector3 i_Value)
    {
        // One decimal under the invariant culture, so no decimal comma mixes with the separating
        // commas: (0.04, 1, 12.345) gives (0.0,1.0,12.3).
        return string.Format(CultureInfo.InvariantCulture, "({0:0.0},{1:0.0},{2:0.0})", i_Value.x, i_Value.y, i_Value.z);
    }
}
