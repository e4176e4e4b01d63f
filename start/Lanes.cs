/*
 * Builds one bowling Game's object tree in code and wires the created parts into the Game
 * component's fields. It creates a floor collider, a row of lane skins with only the first shown,
 * a kinematic ball with its skins, an optional pool of ten pins, two groups of diamond triggers
 * and four obstacles. Pins, obstacles and, on pinned lanes, diamonds are created inactive at the
 * lane origin, and nothing here places or activates them. Separate builders make the shared input
 * plane and the aim preview's dots, which also start hidden.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The lanes of the scene: a floor, the lane skins, the ball, the pin pool, the diamonds and the
/// obstacles of each Game, the aim preview's dots and the input plane on layer 31.
/// </summary>
public static class Lanes
{
    /// <summary>
    /// Serves as both the sphere collider's radius and the ball's starting height, so the ball
    /// rests on the floor top at y 0; the gift lane's diamonds use the same height.
    /// </summary>
    public const float k_BallRadius = 0.3f;
    /// <summary>
    /// Ten pins, the size of a full four-row rack.
    /// </summary>
    public const int k_PoolPins = 10;
    private const int k_Diamonds1 = 3;
    private const int k_Diamonds2 = 2;
    private const int k_InputLayer = 31;

    /// <summary>
    /// With i_HasPins false no PinPool is made, so Game.PinPool stays unset and the diamonds are
    /// laid out here instead. o_ActiveLane is always the first lane skin, the only one left active.
    /// </summary>
    public static Game BuildGame(string i_Name, Vector3 i_Position, bool i_HasPins, out Transform o_LanesParent, out Transform o_ActiveLane)
    {
        GameObject gameObject = Make(i_Name);
        gameObject.transform.position = i_Position;
        Transform lane = gameObject.transform;

        GameObject floor = Make("Floor", lane, typeof(BoxCollider));
        // A box 1 deep centred at y -0.5 puts the floor's top at y 0; centred at z 12 and 32 long,
        // it spans lane-local z from -4 to 28.
        floor.transform.localPosition = new Vector3(0f, -0.5f, 12f);
        floor.GetComponent<BoxCollider>().size = new Vector3(3f, 1f, 32f);

        o_LanesParent = Make("Lanes", lane).transform;
        // Every lane skin starts hidden, then child 0 is shown; GetChild(0) throws if k_LaneNames
        // is empty.
        foreach (string name in GameScene.k_LaneNames)
        {
            Make(name, o_LanesParent, typeof(MeshRenderer)).SetActive(false);
        }
        o_ActiveLane = o_LanesParent.GetChild(0);
        o_ActiveLane.gameObject.SetActive(true);

        Game game = gameObject.AddComponent<Game>();
        GameObject ball = Make("BowlingBall", lane, typeof(Rigidbody), typeof(SphereCollider));
        ball.tag = Tags.Ball;
        ball.transform.localPosition = new Vector3(0f, k_BallRadius, 0f);
        ball.GetComponent<SphereCollider>().radius = k_BallRadius;
        Rigidbody body = ball.GetComponent<Rigidbody>();
        body.mass = 5f;
        body.drag = 0.2f;
        // Kinematic, so physics leaves the ball in place until isKinematic is cleared.
        body.isKinematic = true;
        skins(ball.transform, GameScene.k_BallNames);
        game.BowlingBall = ball.AddComponent<BowlingBall>();

        if (i_HasPins)
        {
            game.PinPool = Make("PinPool", lane).AddComponent<PinPool>();
            for (int i = 0; i < k_PoolPins; i++)
            {
                GameObject pin = Make("Pin" + (i + 1), game.PinPool.transform, typeof(Rigidbody), typeof(CapsuleCollider));
                CapsuleCollider capsule = pin.GetComponent<CapsuleCollider>();
                capsule.radius = 0.12f;
                capsule.height = 0.6f;
                // Centring the capsule at half its height puts its base at the pin's origin, so it
                // spans y 0 to 0.6.
                capsule.center = new Vector3(0f, 0.3f, 0f);
                pin.GetComponent<Rigidbody>().mass = 0.5f;
                skins(pin.transform, GameScene.k_PinNames);
                pin.AddComponent<Pin>();
                // Pooled pins stay inactive here.
                pin.SetActive(false);
            }
        }

        game.Diamonds1 = diamonds("Diamond1-", k_Diamonds1, lane);
        game.Diamonds2 = diamonds("Diamond2-", k_Diamonds2, lane);
        if (!i_HasPins)
        {
            // No level lays out the gift lane: its diamonds lie in fixed spots down the middle.
            for (int i = 0; i < k_Diamonds1 + k_Diamonds2; i++)
            {
                // Indices 0 to 2 take Diamonds1[0..2] and 3 to 4 take Diamonds2[0..1]; z runs 4,
                // 7, 10, 13, 16, so the last one lies in front of the pin spots' z.
                Diamond diamond = i < k_Diamonds1 ? game.Diamonds1[i] : game.Diamonds2[i - k_Diamonds1];
                diamond.transform.localPosition = new Vector3(0f, k_BallRadius, 4f + 3f * i);
                diamond.gameObject.SetActive(true);
            }
        }
        game.Obstacle = obstacle("Obstacle", lane, new Vector3(1f, 0.6f, 0.3f));
        game.MovingObstacle = obstacle("MovingObstacle", lane, new Vector3(0.8f, 0.6f, 0.3f));
        game.HalfCircle = obstacle("HalfCircle", lane, new Vector3(1.5f, 0.4f, 0.3f));
        game.RotatingWall = obstacle("RotatingWall", lane, new Vector3(1.2f, 0.6f, 0.2f));
        return game;
    }

    /// <summary>
    /// Adds one renderer child per name, showing only the first; an empty array adds nothing.
    /// </summary>
    private static void skins(Transform i_Parent, string[] i_Names)
    {
        for (int i = 0; i < i_Names.Length; i++)
        {
            Make(i_Names[i], i_Parent, typeof(MeshRenderer)).SetActive(i == 0);
        }
    }

    /// <summary>
    /// Each diamond is a 0.25-radius trigger, so the ball passes through it and raises trigger
    /// events rather than bouncing off. Diamonds are numbered from 1 and start inactive.
    /// </summary>
    private static Diamond[] diamonds(string i_Name, int i_Count, Transform i_Lane)
    {
        Diamond[] diamonds = new Diamond[i_Count];
        for (int i = 0; i < i_Count; i++)
        {
            GameObject diamond = Make(i_Name + (i + 1), i_Lane, typeof(SphereCollider), typeof(MeshRenderer));
            diamond.GetComponent<SphereCollider>().isTrigger = true;
            diamond.GetComponent<SphereCollider>().radius = 0.25f;
            diamonds[i] = diamond.AddComponent<Diamond>();
            diamond.SetActive(false);
        }
        return diamonds;
    }

    /// <summary>
    /// The collider's centre is raised by half its height so the box stands on local y 0; for
    /// HalfCircle, 0.4 high, the centre is at 0.2.
    /// </summary>
    private static GameObject obstacle(string i_Name, Transform i_Lane, Vector3 i_Size)
    {
        GameObject obstacle = Make(i_Name, i_Lane, typeof(BoxCollider), typeof(MeshRenderer));
        obstacle.GetComponent<BoxCollider>().size = i_Size;
        obstacle.GetComponent<BoxCollider>().center = new Vector3(0f, i_Size.y / 2f, 0f);
        obstacle.SetActive(false);
        return obstacle;
    }

    /// <summary>The flat trigger InputManager's raycast meets (layer 31), at floor height.</summary>
    public static GameObject BuildInputPlane()
    {
        // With no parent the plane sits at the world origin. As a trigger it raises no collisions
        // with the ball or pins, and its 0.01 thickness keeps it at floor height.
        GameObject plane = Make("InputPlane", null, typeof(BoxCollider));
        plane.layer = k_InputLayer;
        BoxCollider box = plane.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(400f, 0.01f, 400f);
        return plane;
    }

    /// <summary>
    /// The twelve aim dots start hidden at y 0.02, just above the floor top. Two tutorial dot
    /// groups are added under the same designer.
    /// </summary>
    public static TrajectoryDesigner BuildTrajectoryDesigner()
    {
        TrajectoryDesigner designer = Add<TrajectoryDesigner>("TrajectoryDesigner");
        designer.Dots = new Transform[12];
        for (int i = 0; i < designer.Dots.Length; i++)
        {
            designer.Dots[i] = Make("Dot" + (i + 1), designer.transform, typeof(MeshRenderer)).transform;
            designer.Dots[i].position = new Vector3(0f, 0.02f, 0f);
            designer.Dots[i].gameObject.SetActive(false);
        }
        designer.DotsTutorialParentStage1 = tutorialDots("DotsTutorialStage1", designer.transform, 0f);
        designer.DotsTutorialParentStage2 = tutorialDots("DotsTutorialStage2", designer.transform, 0.4f);
        return designer;
    }

    /// <summary>
    /// Six dots are spaced 1.5 apart along z, with x = bend·i²/6. Stage 1 (bend 0) is a straight
    /// line; stage 2 bends right, so its sixth dot lands at x ≈ 1.67, z 9. Dots are translucent
    /// white (alpha 0.3), and the group starts inactive.
    /// </summary>
    private static Transform tutorialDots(string i_Name, Transform i_Parent, float i_Bend)
    {
        GameObject parent = Make(i_Name, i_Parent);
        DotsTrajectoryBolding bolding = parent.AddComponent<DotsTrajectoryBolding>();
        bolding.Renderers = new MeshRenderer[6];
        for (int i = 0; i < bolding.Renderers.Length; i++)
        {
            bolding.Renderers[i] = Make("Dot" + (i + 1), parent.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            bolding.Renderers[i].transform.localPosition = new Vector3(i_Bend * i * i / 6f, 0.02f, 1.5f * (i + 1));
            bolding.Renderers[i].material.color = new Color(1f, 1f, 1f, 0.3f);
        }
        parent.SetActive(false);
        return parent.transform;
    }
}
