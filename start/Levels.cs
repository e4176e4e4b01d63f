/*
 * Builds the level layouts as a tree under the LevelManager: four LevelConfig groups keyed by
 * strike ranges, each holding Level objects, plus a tutorial level directly under the root. A
 * Level's children are renderer markers that carry only a position: pin spots as LevelPin
 * components, diamond spots, and obstacle, move and rotation points. rack computes triangular pin
 * layouts, and the small helpers create markers and store them in the Level's fields. The config
 * list is gathered from the finished tree, so groups must all exist before that step.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The level layouts under the LevelManager: groups by strikes, from a 3-pin triangle to a 10-pin
/// rack, with moving and rotating pins, diamonds and each obstacle, and the tutorial level.
/// </summary>
public static class Levels
{
    /// <summary>
    /// The front pin sits at z 16, each row behind it is 0.45 further back, and pins in a row are
    /// 0.5 apart.
    /// </summary>
    private const float k_PinsZ = 16f;
    private const float k_RowGap = 0.45f;
    private const float k_PinGap = 0.5f;

    public static void Build(LevelManager i_LevelManager)
    {
        Transform root = i_LevelManager.transform;
        // The ranges 0-2, 3-5, 6-9 and 10 up leave no whole strike count uncovered.
        Transform easy = config("Strikes 0-2", root, 0, 2);
        Level triangle = level("Triangle3", easy, rack(2));
        diamonds(triangle, new[] { new Vector3(0f, 0.3f, 6f) }, new Vector3[0]);
        Level row = level("Row3", easy, new[] { new Vector3(-0.6f, 0f, k_PinsZ), new Vector3(0f, 0f, k_PinsZ), new Vector3(0.6f, 0f, k_PinsZ) });
        diamonds(row, new[] { new Vector3(0f, 0.3f, 5f), new Vector3(0f, 0.3f, 9f) }, new Vector3[0]);

        Transform medium = config("Strikes 3-5", root, 3, 5);
        Level six = level("Triangle6", medium, rack(3));
        diamonds(six, new[] { new Vector3(0.5f, 0.3f, 7f) }, new[] { new Vector3(-0.5f, 0.3f, 10f) });
        six.ObstaclePosition = marker("Obstacle", six.transform, new Vector3(0f, 0f, 9f));
        Level moving = level("MovingPins", medium, rack(2));
        // MoveDest is a child of the head pin's marker, so local (1, 0, 0) lies one unit right of
        // that pin's spot.
        moving.PinsTransformPositions[0].MoveDest = marker("MoveDest", moving.PinsTransformPositions[0].transform, new Vector3(1f, 0f, 0f));
        moving.MovingObstaclePosition = marker("MovingObstacle", moving.transform, new Vector3(0.8f, 0f, 11f));

        Transform hard = config("Strikes 6-9", root, 6, 9);
        Level ten = level("Rack10", hard, rack(4));
        diamonds(ten, new[] { new Vector3(0f, 0.3f, 5f), new Vector3(0.6f, 0.3f, 8f), new Vector3(-0.6f, 0.3f, 11f) }, new[] { new Vector3(0f, 0.3f, 13f) });
        ten.HalfCirclePosition = marker("HalfCircle", ten.transform, new Vector3(0f, 0f, 20f));
        Level rotating = level("RotatingPins", hard, rack(3));
        LevelPin spinner = rotating.PinsTransformPositions[0];
        // The head pin circles in front of the rack, clear of the other pins' spots.
        spinner.RotatePivot = marker("RotatePivot", spinner.transform, new Vector3(0f, 0f, -0.6f));
        spinner.RotateAxis = Vector3.up;

        // int.MaxValue as the upper bound means no strike count is above this group.
        Transform expert = config("Strikes 10+", root, 10, int.MaxValue);
        Level wall = level("RackWithWall", expert, rack(4));
        wall.RotatingWallPosition = marker("RotatingWall", wall.transform, new Vector3(-0.7f, 0f, 10f));
        diamonds(wall, new Vector3[0], new[] { new Vector3(0.7f, 0.3f, 10f), new Vector3(0f, 0.3f, 14f) });

        // Collected after all four groups exist, inactive ones included, in hierarchy order. The
        // tutorial level is created afterwards directly under the root, outside any LevelConfig.
        i_LevelManager.LevelsConfig = i_LevelManager.GetComponentsInChildren<LevelConfig>(true);
        i_LevelManager.TutorialLevel = level("Tutorial", root, new[] { new Vector3(0f, 0f, k_PinsZ) });
    }

    /// <summary>Pin spots of a triangle rack of that many rows (3 pins for 2 rows, 10 for 4).</summary>
    private static Vector3[] rack(int i_Rows)
    {
        // Row r holds r + 1 pins, so the total is rows·(rows + 1)/2; 4 rows give 10. In row 2, x =
        // (i − 1)·0.5 gives −0.5, 0 and 0.5 at z 16.9, centring each row on x 0.
        Vector3[] spots = new Vector3[i_Rows * (i_Rows + 1) / 2];
        int index = 0;
        for (int row = 0; row < i_Rows; row++)
        {
            for (int i = 0; i <= row; i++)
            {
                spots[index++] = new Vector3((i - row / 2f) * k_PinGap, 0f, k_PinsZ + row * k_RowGap);
            }
        }
        return spots;
    }

    /// <summary>
    /// Creates a LevelConfig child carrying the strike range and returns its transform as the
    /// parent for that group's levels.
    /// </summary>
    private static Transform config(string i_Name, Transform i_Root, int i_Min, int i_Max)
    {
        LevelConfig config = Add<LevelConfig>(i_Name, i_Root);
        config.MinStrikes = i_Min;
        config.MaxStrikes = i_Max;
        return config.transform;
    }

    /// <summary>
    /// Adds one LevelPin marker per spot, named Pin1, Pin2 and so on, in the order of i_Pins.
    /// </summary>
    private static Level level(string i_Name, Transform i_Parent, Vector3[] i_Pins)
    {
        Level level = Add<Level>(i_Name, i_Parent);
        level.PinsTransformPositions = new LevelPin[i_Pins.Length];
        for (int i = 0; i < i_Pins.Length; i++)
        {
            level.PinsTransformPositions[i] = marker("Pin" + (i + 1), level.transform, i_Pins[i]).gameObject.AddComponent<LevelPin>();
        }
        return level;
    }

    /// <summary>
    /// Empty inputs leave empty arrays, not null, in Diamond1 and Diamond2.
    /// </summary>
    private static void diamonds(Level i_Level, Vector3[] i_Ones, Vector3[] i_Twos)
    {
        i_Level.Diamond1 = new Transform[i_Ones.Length];
        for (int i = 0; i < i_Ones.Length; i++)
        {
            i_Level.Diamond1[i] = marker("Diamond1-" + (i + 1), i_Level.transform, i_Ones[i]);
        }
        i_Level.Diamond2 = new Transform[i_Twos.Length];
        for (int i = 0; i < i_Twos.Length; i++)
        {
            i_Level.Diamond2[i] = marker("Diamond2-" + (i + 1), i_Level.transform, i_Twos[i]);
        }
    }

    /// <summary>
    /// Each marker gets a MeshRenderer and a local position under its parent.
    /// </summary>
    private static Transform marker(string i_Name, Transform i_Parent, Vector3 i_LocalPosition)
    {
        Transform marker = Make(i_Name, i_Parent, typeof(MeshRenderer)).transform;
        marker.localPosition = i_LocalPosition;
        return marker;
    }
}
