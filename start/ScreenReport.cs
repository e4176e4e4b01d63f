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
        if (gui == null)
        {
            foreach (LineRenderer line in Object.FindObjectsOfType<LineRenderer>())
            {
                report.AppendLine(string.Format("{0}: line of {1} points, ball at {2}", line.name, line.positionCount, vector(line.transform.position)));
            }
            return report.ToString();
        }

        Transform canvas = gui.transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            Transform screen = canvas.GetChild(i);
            if (!screen.gameObject.activeInHierarchy || screen.name == "TouchSurface")
            {
                continue;
            }
            report.AppendLine("[" + screen.name + "]");
            foreach (Text text in screen.GetComponentsInChildren<Text>())
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    report.AppendLine(string.Format("  {0}: {1}", text.name, text.text));
                }
            }
            foreach (Button button in screen.GetComponentsInChildren<Button>())
            {
                if (button.enabled && button.interactable && button.GetComponent<PlayButtonSound>() != null)
                {
                    report.Append("  (" + button.name + ")");
                }
            }
            report.AppendLine();
        }

        GameManager game = Singleton<GameManager>.Instance;
        DataManager data = Singleton<DataManager>.Instance;
        report.AppendLine(string.Format("State: {0}  Input: {1}  Strikes: {2}  Best: {3}  Diamonds: {4} (this round {5})",
            game.CurrentInputState, game.InputMode, data.CurrentStrikes, data.StrikesBest, data.Diamonds, data.CurrentDiamonds));
        Game lane = game.CurrentGame;
        Rigidbody ball = lane.BowlingBall.GetComponent<Rigidbody>();
        report.AppendLine(string.Format("Lane {0}: ball at {1} speed {2}", lane.name, vector(lane.BowlingBall.transform.position),
            ball.velocity.magnitude.ToString("0.00", CultureInfo.InvariantCulture)));
        if (lane.PinPool != null)
        {
            Pin[] pins = lane.PinPool.Pins.Where(p => p.gameObject.activeInHierarchy).ToArray();
            report.AppendLine(string.Format("  pins standing {0} of {1}, down this round {2}/{3}: {4}", pins.Count(p => !p.IsDown), pins.Length,
                game.PinsDown, lane.PinsNumberToHit, string.Join(" ", pins.Select(p => (p.IsDown ? "x" : "|") + vector(p.transform.position)))));
        }
        int diamonds = lane.Diamonds1.Concat(lane.Diamonds2).Count(d => d.gameObject.activeInHierarchy && !d.IsCollected);
        report.AppendLine("  diamonds on the lane: " + diamonds);
        TrajectoryDesigner dots = Singleton<TrajectoryDesigner>.Instance;
        if (dots != null && dots.IsEnabled)
        {
            report.AppendLine("  aim dots: " + string.Join(" ", dots.Dots.Where(d => d.gameObject.activeInHierarchy).Select(d => vector(d.position))));
        }
        return report.ToString();
    }

    private static string vector(Vector3 i_Value)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.0},{1:0.0},{2:0.0})", i_Value.x, i_Value.y, i_Value.z);
    }
}
