using UnityEngine;
using static SceneKit;

/// <summary>
/// The second, tiny scene of the trajectory prototypes: a floor and one ball for each of
/// TrajectorySimulation2, 3 and 4, with their path lines and ghost bodies.
/// </summary>
public static class PrototypeScene
{
    public const string k_Name = "TrajectoryPrototypes";

    public static void Build()
    {
        GameObject camera = Make("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 10f, -10f);
        camera.transform.rotation = Quaternion.Euler(40f, 0f, 0f);

        GameObject floor = Make("Floor", null, typeof(BoxCollider));
        floor.transform.position = new Vector3(0f, -0.5f, 50f);
        floor.GetComponent<BoxCollider>().size = new Vector3(20f, 1f, 120f);

        ball<TrajectorySimulation2>("Simulation2", -3f, false);
        ball<TrajectorySimulation3>("Simulation3", 0f, true).PlayerGhost = ghost(0f);
        ball<TrajectorySimulation4>("Simulation4", 3f, true).PlayerGhost = ghost(3f);
    }

    private static T ball<T>(string i_Name, float i_X, bool i_HasGhost) where T : MonoBehaviour
    {
        GameObject ball = Make(i_Name, null, typeof(Rigidbody), typeof(SphereCollider), typeof(LineRenderer));
        ball.transform.position = new Vector3(i_X, 0.5f, 0f);
        Rigidbody body = ball.GetComponent<Rigidbody>();
        body.mass = 2f;
        body.drag = 0.5f;
        ball.GetComponent<SphereCollider>().radius = 0.5f;
        return ball.AddComponent<T>();
    }

    private static Rigidbody ghost(float i_X)
    {
        GameObject ghost = Make("Ghost", null, typeof(Rigidbody), typeof(SphereCollider));
        ghost.transform.position = new Vector3(i_X, 0.5f, 0f);
        ghost.GetComponent<SphereCollider>().isTrigger = true;
        // A trigger would fall through the floor: the ghost glides at the ball's height, slowed as the ball is.
        Rigidbody body = ghost.GetComponent<Rigidbody>();
        body.useGravity = false;
        body.mass = 2f;
        body.drag = 0.5f;
        return body;
    }
}
