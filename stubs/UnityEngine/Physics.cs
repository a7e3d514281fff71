// Stand-in for the engine's physics, camera, audio and GL members that the scripts call. A flat
// floor at y = 0 stands for the level geometry: a CharacterController (2 high, 1 wide) moves on it,
// and a trigger BoxCollider calls OnTriggerEnter on its object's scripts when a controller enters it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public sealed class BoxCollider : Collider
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public sealed class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position;
            // The bottom of the controller, half its height below the centre, stays on the floor.
            float lowest = 1f - position.y;
            isGrounded = motion.y <= lowest;
            motion.y = Math.Max(motion.y, lowest);
            transform.position = position + motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
        }
    }

    internal static class Physics
    {
        private static readonly HashSet<(BoxCollider, CharacterController)> inside = new HashSet<(BoxCollider, CharacterController)>();

        private static bool Overlap(float a, float halfA, float b, float halfB) => Math.Abs(a - b) < halfA + halfB;

        internal static void CheckTriggers()
        {
            Component[] active = Host.Objects.SelectMany(o => o.components).ToArray();
            foreach (BoxCollider box in active.OfType<BoxCollider>().Where(b => b.isTrigger))
            {
                foreach (CharacterController controller in active.OfType<CharacterController>())
                {
                    Vector3 b = box.transform.position;
                    Vector3 c = controller.transform.position;
                    bool overlaps = Overlap(b.x, box.size.x / 2, c.x, 0.5f) && Overlap(b.y, box.size.y / 2, c.y, 1f) && Overlap(b.z, box.size.z / 2, c.z, 0.5f);
                    if (!overlaps)
                    {
                        inside.Remove((box, controller));
                    }
                    else if (inside.Add((box, controller)))
                    {
                        box.gameObject.SendMessage("OnTriggerEnter", controller);
                    }
                }
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Matrix4x4 projectionMatrix;

        /// <summary>The enabled camera of an active object tagged MainCamera.</summary>
        public static Camera main => Host.Objects.Where(o => o.tag == "MainCamera").Select(o => (Camera)o.GetComponent(typeof(Camera))).FirstOrDefault(c => c != null && c.enabled);

        public void ResetWorldToCameraMatrix()
        {
        }

        public void ResetProjectionMatrix() => projectionMatrix = new Matrix4x4();
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
    }

    public static class GL
    {
        public static void SetRevertBackfacing(bool revertBackFaces)
        {
        }
    }
}
