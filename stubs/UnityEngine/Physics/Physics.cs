// Stand-in for Unity's UnityEngine.Physics: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gravity, raycasts and the plain physics step the frame loop runs after FixedUpdate.
    /// </summary>
    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast (2).</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// Unity takes bounce and friction from the colliders' physic materials, and by default
        /// there is no bounce. This stub uses a fixed 0.3 bounce between two moving bodies, no
        /// bounce against a static or kinematic collider, and no friction at all.
        /// </summary>
        private const float k_Restitution = 0.3f;
        private const float k_ContactSlop = 0.001f;
        private const float k_Epsilon = 1e-7f;
        private static readonly Vector3 k_DefaultGravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>Pairs in contact after the last step, and whether each is a trigger pair.</summary>
        private static Dictionary<Pair, bool> s_Contacts = new Dictionary<Pair, bool>();

        static Physics()
        {
            // Unity has no such reset. Here it clears the remembered contacts and puts gravity
            // back to its default.
            Engine.ResetStandIns += () =>
            {
                s_Contacts.Clear();
                gravity = k_DefaultGravity;
            };
        }

        public static Vector3 gravity { get; set; } = k_DefaultGravity;

        /// <summary>
        /// Nearest enabled collider of an active object on a layer of i_LayerMask that the ray enters
        /// within i_MaxDistance (triggers included; a collider holding the origin is not hit).
        /// </summary>
        public static bool Raycast(Ray i_Ray, out RaycastHit o_HitInfo, float i_MaxDistance = float.PositiveInfinity, int i_LayerMask = DefaultRaycastLayers)
        {
            o_HitInfo = default(RaycastHit);
            Vector3 origin = i_Ray.origin;
            Vector3 direction = i_Ray.direction.normalized;
            bool found = false;
            foreach (Collider collider in activeColliders())
            {
                if ((i_LayerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }

                if (rayShape(origin, direction, collider.GetShape(), out float distance) && distance <= i_MaxDistance && (!found || distance < o_HitInfo.distance))
                {
                    found = true;
                    // Only point and distance are filled here; Unity's hit also carries the
                    // collider, normal and other fields, which stay default in this stub.
                    o_HitInfo = new RaycastHit { point = origin + direction * distance, distance = distance };
                }
            }

            return found;
        }

        /// <summary>
        /// One step: every non-kinematic body of an active object moves by its forces, gravity and drag;
        /// then each collider of a moving body meets the other colliders: solid contacts push apart and
        /// exchange the velocity along the normal; Enter/Exit messages go out once per contact.
        /// </summary>
        public static void Simulate(float i_Step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }

                Vector3 acceleration = body.m_AccumulatedForce / body.mass + (body.useGravity ? gravity : Vector3.zero);
                Vector3 velocity = (body.velocity + acceleration * i_Step) * Mathf.Clamp01(1f - body.drag * i_Step);
                body.velocity = velocity;
                // This step changes only position and linear velocity. Unlike Unity, no contact
                // ever adds torque or spin, and no body is ever rotated.
                body.transform.position += velocity * i_Step;
                body.m_AccumulatedForce = Vector3.zero;
            }

            List<Collider> colliders = activeColliders();
            int count = colliders.Count;
            PhysicsShape[] shapes = new PhysicsShape[count];
            Rigidbody[] bodies = new Rigidbody[count];
            bool[] moving = new bool[count];
            for (int i = 0; i < count; i++)
            {
                shapes[i] = colliders[i].GetShape();
                bodies[i] = colliders[i].attachedRigidbody;
                moving[i] = bodies[i] != null && !bodies[i].isKinematic;
            }

            Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();
            List<(Collider, Collider, Vector3)> entered = new List<(Collider, Collider, Vector3)>();
            for (int i = 0; i < count; i++)
            {
                // A pair starts only from a collider whose body is non-kinematic, so two kinematic
                // or static colliders never meet here. Unity still sends trigger messages when a
                // kinematic body's collider meets a trigger.
                if (!moving[i])
                {
                    continue;
                }

                for (int j = 0; j < count; j++)
                {
                    if (j == i || (moving[j] && j < i) || ReferenceEquals(bodies[i], bodies[j]))
                    {
                        continue;
                    }

                    if ((shapes[i].Center - shapes[j].Center).magnitude > shapes[i].Bound + shapes[j].Bound + k_ContactSlop
                        || !contact(shapes[i], shapes[j], out Vector3 normal, out float depth) || depth < -k_ContactSlop)
                    {
                        continue;
                    }

                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    Pair pair = new Pair(colliders[i], colliders[j]);
                    contacts[pair] = trigger;
                    Vector3 relative = moving[j] ? bodies[j].velocity - bodies[i].velocity : -bodies[i].velocity;
                    if (!trigger)
                    {
                        resolve(bodies[i], moving[j] ? bodies[j] : null, normal, depth, shapes, bodies);
                    }

                    if (!s_Contacts.ContainsKey(pair))
                    {
                        entered.Add((colliders[i], colliders[j], relative));
                    }
                }
            }

            Dictionary<Pair, bool> previous = s_Contacts;
            s_Contacts = contacts;
            foreach (KeyValuePair<Pair, bool> ended in previous)
            {
                if (!contacts.ContainsKey(ended.Key) && isLive(ended.Key.First) && isLive(ended.Key.Second))
                {
                    notify(ended.Key.First, ended.Key.Second, ended.Value, false, Vector3.zero);
                }
            }

            foreach ((Collider first, Collider second, Vector3 relative) in entered)
            {
                notify(first, second, contacts[new Pair(first, second)], true, relative);
            }
        }

        private static bool isLive(Collider i_Collider)
        {
            return i_Collider != null && i_Collider.enabled && i_Collider.gameObject.activeInHierarchy;
        }

        private static List<Collider> activeColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (isLive(collider))
                {
                    colliders.Add(collider);
                }
            }

            return colliders;
        }

        /// <summary>Pushes the bodies apart along i_Normal (which points from the other to i_Body) and exchanges the normal velocity.</summary>
        private static void resolve(Rigidbody i_Body, Rigidbody i_Other, Vector3 i_Normal, float i_Depth, PhysicsShape[] io_Shapes, Rigidbody[] i_Bodies)
        {
            float inverseMass = 1f / i_Body.mass;
            float otherInverseMass = i_Other != null ? 1f / i_Other.mass : 0f;
            float share = inverseMass / (inverseMass + otherInverseMass);
            if (i_Depth > 0f)
            {
                push(i_Body, i_Normal * (i_Depth * share), io_Shapes, i_Bodies);
                if (i_Other != null)
                {
                    push(i_Other, i_Normal * (-i_Depth * (1f - share)), io_Shapes, i_Bodies);
                }
            }

            Vector3 otherVelocity = i_Other != null ? i_Other.velocity : Vector3.zero;
            float approach = Vector3.Dot(i_Body.velocity - otherVelocity, i_Normal);
            if (approach >= 0f)
            {
                return;
            }

            if (i_Other == null)
            {
                i_Body.velocity -= i_Normal * approach;
                return;
            }

            float impulse = -(1f + k_Restitution) * approach / (inverseMass + otherInverseMass);
            i_Body.velocity += i_Normal * (impulse * inverseMass);
            i_Other.velocity -= i_Normal * (impulse * otherInverseMass);
        }

        private static void push(Rigidbody i_Body, Vector3 i_Delta, PhysicsShape[] io_Shapes, Rigidbody[] i_Bodies)
        {
            i_Body.transform.position += i_Delta;
            for (int i = 0; i < io_Shapes.Length; i++)
            {
                if (ReferenceEquals(i_Bodies[i], i_Body))
                {
                    io_Shapes[i].Move(i_Delta);
                }
            }
        }

        /// <summary>Sends the Enter or Exit message of a pair to both sides (collider's object and, if other, its body's object).</summary>
        private static void notify(Collider i_First, Collider i_Second, bool i_Trigger, bool i_Enter, Vector3 i_Relative)
        {
            // Only Enter and Exit messages are sent here. Unity also sends OnCollisionStay and
            // OnTriggerStay on every step while a contact lasts.
            string message = (i_Trigger ? "OnTrigger" : "OnCollision") + (i_Enter ? "Enter" : "Exit");
            send(i_First, message, i_Trigger ? (object)i_Second : new Collision(i_Second, i_Relative));
            send(i_Second, message, i_Trigger ? (object)i_First : new Collision(i_First, -i_Relative));
        }

        private static void send(Collider i_Receiver, string i_Message, object i_Argument)
        {
            if (!isLive(i_Receiver))
            {
                return;
            }

            GameObject target = i_Receiver.gameObject;
            Rigidbody body = i_Receiver.attachedRigidbody;
            target.SendMessage(i_Message, i_Argument, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != target && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(i_Message, i_Argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- Contacts: o_Normal points from i_B to i_A (the way to push i_A); o_Depth > 0 is overlap.

        private static bool contact(PhysicsShape i_A, PhysicsShape i_B, out Vector3 o_Normal, out float o_Depth)
        {
            if (!i_A.IsBox && !i_B.IsBox)
            {
                closestBetweenSegments(i_A.A, i_A.B, i_B.A, i_B.B, out Vector3 onA, out Vector3 onB);
                return spheres(onA, i_A.Radius, onB, i_B.Radius, i_A.Center - i_B.Center, out o_Normal, out o_Depth);
            }

            if (!i_A.IsBox)
            {
                return capsuleBox(i_A, i_B, out o_Normal, out o_Depth);
            }

            if (!i_B.IsBox)
            {
                bool touching = capsuleBox(i_B, i_A, out o_Normal, out o_Depth);
                o_Normal = -o_Normal;
                return touching;
            }

            return boxes(i_A, i_B, out o_Normal, out o_Depth);
        }

        private static bool spheres(Vector3 i_CenterA, float i_RadiusA, Vector3 i_CenterB, float i_RadiusB, Vector3 i_Fallback, out Vector3 o_Normal, out float o_Depth)
        {
            Vector3 between = i_CenterA - i_CenterB;
            float distance = between.magnitude;
            o_Depth = i_RadiusA + i_RadiusB - distance;
            o_Normal = distance > k_Epsilon ? between / distance : (i_Fallback.sqrMagnitude > k_Epsilon ? i_Fallback.normalized : Vector3.up);
            return true;
        }

        private static bool capsuleBox(PhysicsShape i_Capsule, PhysicsShape i_Box, out Vector3 o_Normal, out float o_Depth)
        {
            Vector3 onSegment = closestOnSegment(i_Capsule.A, i_Capsule.B, i_Box.A);
            for (int i = 0; i < 4; i++)
            {
                onSegment = closestOnSegment(i_Capsule.A, i_Capsule.B, closestInBox(i_Box, onSegment, out bool inside));
            }

            return sphereBox(onSegment, i_Capsule.Radius, i_Box, out o_Normal, out o_Depth);
        }

        private static bool sphereBox(Vector3 i_Center, float i_Radius, PhysicsShape i_Box, out Vector3 o_Normal, out float o_Depth)
        {
            Vector3 closest = closestInBox(i_Box, i_Center, out bool inside);
            if (!inside)
            {
                Vector3 outward = i_Center - closest;
                float distance = outward.magnitude;
                o_Normal = outward / distance;
                o_Depth = i_Radius - distance;
                return true;
            }

            Vector3 local = toBox(i_Box, i_Center - i_Box.A);
            Vector3[] axes = { i_Box.AxisX, i_Box.AxisY, i_Box.AxisZ };
            float[] offsets = { local.x, local.y, local.z };
            float[] halves = { i_Box.Half.x, i_Box.Half.y, i_Box.Half.z };
            int best = 0;
            for (int i = 1; i < 3; i++)
            {
                if (halves[i] - System.MathF.Abs(offsets[i]) < halves[best] - System.MathF.Abs(offsets[best]))
                {
                    best = i;
                }
            }

            o_Normal = axes[best] * (offsets[best] < 0f ? -1f : 1f);
            o_Depth = i_Radius + halves[best] - System.MathF.Abs(offsets[best]);
            return true;
        }

        /// <summary>Separating axis test of two oriented boxes; the normal is the axis of least overlap.</summary>
        private static bool boxes(PhysicsShape i_A, PhysicsShape i_B, out Vector3 o_Normal, out float o_Depth)
        {
            Vector3[] axesA = { i_A.AxisX, i_A.AxisY, i_A.AxisZ };
            Vector3[] axesB = { i_B.AxisX, i_B.AxisY, i_B.AxisZ };
            List<Vector3> candidates = new List<Vector3>(axesA);
            candidates.AddRange(axesB);
            foreach (Vector3 axisA in axesA)
            {
                foreach (Vector3 axisB in axesB)
                {
                    Vector3 cross = Vector3.Cross(axisA, axisB);
                    if (cross.sqrMagnitude > 1e-6f)
                    {
                        candidates.Add(cross.normalized);
                    }
                }
            }

            Vector3 between = i_B.A - i_A.A;
            o_Normal = Vector3.up;
            o_Depth = float.PositiveInfinity;
            float bestScore = float.PositiveInfinity;
            for (int i = 0; i < candidates.Count; i++)
            {
                Vector3 axis = candidates[i];
                float distance = Vector3.Dot(between, axis);
                float overlap = extent(i_A, axis) + extent(i_B, axis) - System.MathF.Abs(distance);
                float score = i < 6 ? overlap : overlap * 1.05f + k_ContactSlop;
                if (score < bestScore)
                {
                    bestScore = score;
                    o_Depth = overlap;
                    o_Normal = distance > 0f ? -axis : axis;
                }
            }

            return true;
        }

        private static float extent(PhysicsShape i_Box, Vector3 i_Axis)
        {
            return i_Box.Half.x * System.MathF.Abs(Vector3.Dot(i_Box.AxisX, i_Axis))
                + i_Box.Half.y * System.MathF.Abs(Vector3.Dot(i_Box.AxisY, i_Axis))
                + i_Box.Half.z * System.MathF.Abs(Vector3.Dot(i_Box.AxisZ, i_Axis));
        }

        private static Vector3 toBox(PhysicsShape i_Box, Vector3 i_Offset)
        {
            return new Vector3(Vector3.Dot(i_Offset, i_Box.AxisX), Vector3.Dot(i_Offset, i_Box.AxisY), Vector3.Dot(i_Offset, i_Box.AxisZ));
        }

        private static Vector3 closestInBox(PhysicsShape i_Box, Vector3 i_Point, out bool o_Inside)
        {
            Vector3 local = toBox(i_Box, i_Point - i_Box.A);
            Vector3 clamped = new Vector3(
                System.Math.Clamp(local.x, -i_Box.Half.x, i_Box.Half.x),
                System.Math.Clamp(local.y, -i_Box.Half.y, i_Box.Half.y),
                System.Math.Clamp(local.z, -i_Box.Half.z, i_Box.Half.z));
            o_Inside = (clamped - local).sqrMagnitude < k_Epsilon * k_Epsilon;
            return i_Box.A + i_Box.AxisX * clamped.x + i_Box.AxisY * clamped.y + i_Box.AxisZ * clamped.z;
        }

        private static Vector3 closestOnSegment(Vector3 i_Start, Vector3 i_End, Vector3 i_Point)
        {
            Vector3 segment = i_End - i_Start;
            float lengthSquared = segment.sqrMagnitude;
            return lengthSquared < k_Epsilon ? i_Start : i_Start + segment * Mathf.Clamp01(Vector3.Dot(i_Point - i_Start, segment) / lengthSquared);
        }

        private static void closestBetweenSegments(Vector3 i_StartA, Vector3 i_EndA, Vector3 i_StartB, Vector3 i_EndB, out Vector3 o_OnA, out Vector3 o_OnB)
        {
            Vector3 segmentA = i_EndA - i_StartA;
            Vector3 segmentB = i_EndB - i_StartB;
            Vector3 startsOffset = i_StartA - i_StartB;
            float lengthA = segmentA.sqrMagnitude;
            float lengthB = segmentB.sqrMagnitude;
            float projectionB = Vector3.Dot(segmentB, startsOffset);
            float s = 0f;
            float t = 0f;
            if (lengthA < k_Epsilon)
            {
                t = lengthB < k_Epsilon ? 0f : Mathf.Clamp01(projectionB / lengthB);
            }
            else
            {
                float projectionA = Vector3.Dot(segmentA, startsOffset);
                if (lengthB < k_Epsilon)
                {
                    s = Mathf.Clamp01(-projectionA / lengthA);
                }
                else
                {
                    float cosine = Vector3.Dot(segmentA, segmentB);
                    float denominator = lengthA * lengthB - cosine * cosine;
                    s = denominator > k_Epsilon ? Mathf.Clamp01((cosine * projectionB - projectionA * lengthB) / denominator) : 0f;
                    t = (cosine * s + projectionB) / lengthB;
                    if (t < 0f || t > 1f)
                    {
                        t = Mathf.Clamp01(t);
                        s = Mathf.Clamp01((cosine * t - projectionA) / lengthA);
                    }
                }
            }

            o_OnA = i_StartA + segmentA * s;
            o_OnB = i_StartB + segmentB * t;
        }

        // ---- Ray casts: entering distance along a unit direction; an origin inside the shape is no hit.

        private static bool rayShape(Vector3 i_Origin, Vector3 i_Direction, PhysicsShape i_Shape, out float o_Distance)
        {
            return i_Shape.IsBox ? rayBox(i_Origin, i_Direction, i_Shape, out o_Distance) : rayCapsule(i_Origin, i_Direction, i_Shape, out o_Distance);
        }

        private static bool rayBox(Vector3 i_Origin, Vector3 i_Direction, PhysicsShape i_Box, out float o_Distance)
        {
            Vector3 origin = toBox(i_Box, i_Origin - i_Box.A);
            Vector3 direction = toBox(i_Box, i_Direction);
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] h = { i_Box.Half.x, i_Box.Half.y, i_Box.Half.z };
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            o_Distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (System.MathF.Abs(d[i]) < k_Epsilon)
                {
                    if (System.MathF.Abs(o[i]) > h[i])
                    {
                        return false;
                    }

                    continue;
                }

                float near = (-h[i] * System.MathF.Sign(d[i]) - o[i]) / d[i];
                float far = (h[i] * System.MathF.Sign(d[i]) - o[i]) / d[i];
                if (near > enter)
                {
                    enter = near;
                }

                exit = System.MathF.Min(exit, far);
            }

            o_Distance = enter;
            return enter <= exit && enter >= 0f;
        }

        private static bool rayCapsule(Vector3 i_Origin, Vector3 i_Direction, PhysicsShape i_Capsule, out float o_Distance)
        {
            o_Distance = float.PositiveInfinity;
            float radius = i_Capsule.Radius;
            if ((i_Origin - closestOnSegment(i_Capsule.A, i_Capsule.B, i_Origin)).sqrMagnitude <= radius * radius)
            {
                return false;
            }

            raySphere(i_Origin, i_Direction, i_Capsule.A, radius, ref o_Distance);
            raySphere(i_Origin, i_Direction, i_Capsule.B, radius, ref o_Distance);
            Vector3 segment = i_Capsule.B - i_Capsule.A;
            float length = segment.magnitude;
            if (length > k_Epsilon)
            {
                Vector3 axis = segment / length;
                Vector3 offset = i_Origin - i_Capsule.A;
                Vector3 directionAcross = i_Direction - axis * Vector3.Dot(i_Direction, axis);
                Vector3 offsetAcross = offset - axis * Vector3.Dot(offset, axis);
                float a = directionAcross.sqrMagnitude;
                float b = Vector3.Dot(offsetAcross, directionAcross);
                float c = offsetAcross.sqrMagnitude - radius * radius;
                float discriminant = b * b - a * c;
                if (a > k_Epsilon && discriminant >= 0f)
                {
                    float distance = (-b - System.MathF.Sqrt(discriminant)) / a;
                    float along = Vector3.Dot(offset + i_Direction * distance, axis);
                    if (distance >= 0f && distance < o_Distance && along >= 0f && along <= length)
                    {
                        o_Distance = distance;
                    }
                }
            }

            return !float.IsPositiveInfinity(o_Distance);
        }

        private static void raySphere(Vector3 i_Origin, Vector3 i_Direction, Vector3 i_Center, float i_Radius, ref float io_Distance)
        {
            Vector3 offset = i_Origin - i_Center;
            float b = Vector3.Dot(offset, i_Direction);
            float discriminant = b * b - (offset.sqrMagnitude - i_Radius * i_Radius);
            if (discriminant < 0f)
            {
                return;
            }

            float distance = -b - System.MathF.Sqrt(discriminant);
            if (distance >= 0f && distance < io_Distance)
            {
                io_Distance = distance;
            }
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        private readonly struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider First;
            public readonly Collider Second;

            public Pair(Collider i_First, Collider i_Second)
            {
                First = i_First;
                Second = i_Second;
            }

            public bool Equals(Pair i_Other)
            {
                return (ReferenceEquals(First, i_Other.First) && ReferenceEquals(Second, i_Other.Second))
                    || (ReferenceEquals(First, i_Other.Second) && ReferenceEquals(Second, i_Other.First));
            }

            public override bool Equals(object i_Other)
            {
                return i_Other is Pair pair && Equals(pair);
            }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(First) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Second);
            }
        }
    }
}
