// Stand-in for the Unity engine: sprites, box colliders and the ray cast, lines, camera and sound.
// Art and sounds are blank placeholders; there is no renderer and no audio device.
using System;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a size.</summary>
    public class Sprite : Object
    {
        public Vector2 size;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        /// <summary>The sprite's size round the position.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, sprite == null ? new Vector2() : sprite.size); }
        }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public Bounds bounds
        {
            get { return new Bounds(transform.position + (Vector3)offset, size); }
        }
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
        public Vector2 point;
        public Vector2 normal;

        public Transform transform
        {
            get { return collider?.transform; }
        }
    }

    public static class Physics2D
    {
        /// <summary>The nearest active box collider off the Ignore Raycast layer that the ray enters within distance; a hit with no collider when none is.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            float length = (float)Math.Sqrt(Vector2.Dot(direction, direction));
            Vector2 d = direction * (1 / length);
            var nearest = new RaycastHit2D();
            float nearestDistance = distance;
            foreach (Component c in PlayerLoop.components)
            {
                if (!(c is BoxCollider2D box) || !box.gameObject.activeInHierarchy || box.gameObject.layer == 2)
                {
                    continue;
                }
                Bounds b = box.bounds;
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                Vector2 normal = new Vector2();
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
                    float low = axis == 0 ? b.min.x : b.min.y, high = axis == 0 ? b.max.x : b.max.y;
                    if (dir == 0)
                    {
                        if (o < low || o > high)
                        {
                            leave = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = ((dir > 0 ? low : high) - o) / dir, t2 = ((dir > 0 ? high : low) - o) / dir;
                    if (t1 > enter)
                    {
                        enter = t1;
                        normal = axis == 0 ? new Vector2(-Math.Sign(dir), 0) : new Vector2(0, -Math.Sign(dir));
                    }
                    leave = Math.Min(leave, t2);
                }
                if (enter >= 0 && enter <= leave && enter <= nearestDistance)
                {
                    nearestDistance = enter;
                    nearest = new RaycastHit2D { collider = box, point = origin + d * enter, normal = normal };
                }
            }
            return nearest;
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions;

        public void SetPositions(Vector3[] positions)
        {
            this.positions = positions;
        }
    }

    public class Camera : Component
    {
    }

    /// <summary>A blank placeholder with a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;

        /// <summary>Stands in for the speaker: logs the clip's name.</summary>
        public void Play()
        {
            Debug.Log("Sound: " + clip.name);
        }
    }
}
