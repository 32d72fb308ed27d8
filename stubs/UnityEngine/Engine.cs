// Stand-in for the game engine's player: a headless, deterministic frame loop with a fixed frame of
// 0.02 s and simple 2D physics. It is not the engine; it holds one scene at a time, and the start
// (example/) drives it with NewScene, Step and the mouse calls on Input.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroying = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, int frame)> invokes = new List<(MonoBehaviour, string, int)>();
        internal static List<(MonoBehaviour owner, string method, IEnumerator routine)> coroutines = new List<(MonoBehaviour, string, IEnumerator)>();
        internal static int frame;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// Drops the scene that was there, with its timers, routines and contacts, and starts an empty one.
        /// </summary>
        public static void NewScene()
        {
            objects.ForEach(obj => obj.destroyed = true);
            objects.Clear();
            destroying.Clear();
            invokes.Clear();
            coroutines.Clear();
            touching.Clear();
            frame = 0;
            Random.generator = new System.Random(0);
            Input.Release();
            Input.mousePosition = Vector3.zero;
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Run("FixedUpdate");
                // This only moves bodies and reports new contacts. Nothing stops a body on a solid
                // collider or pushes it back out, unlike Unity's 2D physics.
                Physics();
                Run("Update");
                foreach (var call in invokes.Where(call => call.frame <= frame).ToList())
                {
                    invokes.Remove(call);
                    if (!call.target.gameObject.destroyed)
                    {
                        Send(call.target, call.method);
                    }
                }
                frame++;
                foreach (var routine in coroutines.ToList())
                {
                    if (coroutines.Contains(routine) && (routine.owner.gameObject.destroyed || !routine.routine.MoveNext()))
                    {
                        coroutines.Remove(routine);
                    }
                }
                foreach (GameObject obj in destroying.ToList())
                {
                    obj.transform.parent = null;
                    Remove(obj);
                }
                destroying.Clear();
                Input.pressed = false;
            }
        }

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            obj.components.OfType<MonoBehaviour>().Where(script => script.awoken).ToList().ForEach(script => Send(script, "OnDestroy"));
            obj.transform.children.ForEach(child => Remove(child.gameObject));
        }

        static List<T> All<T>()
        {
            return objects.SelectMany(obj => obj.components.OfType<T>()).ToList();
        }

        /// <summary>
        /// Awake for each script of obj and its children that is newly active in the hierarchy.
        /// </summary>
        internal static void Awaken(GameObject obj)
        {
            if (!obj.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().Where(script => !script.awoken).ToList())
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            obj.transform.children.ToList().ForEach(child => Awaken(child.gameObject));
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour script in All<MonoBehaviour>())
            {
                if (script.enabled && script.gameObject.activeInHierarchy)
                {
                    if (!script.started)
                    {
                        script.started = true;
                        Send(script, "Start");
                    }
                    Send(script, message);
                }
            }
        }

        internal static object Send(object target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void SendAll(GameObject obj, string message, object arg)
        {
            obj.components.OfType<MonoBehaviour>().ToList().ForEach(script => Send(script, message, arg));
        }

        /// <summary>
        /// Moves each active body by its velocity under gravity, then tells the scripts on both sides of
        /// each contact that began in this step.
        /// </summary>
        static void Physics()
        {
            List<Rigidbody2D> bodies = All<Rigidbody2D>().Where(body => body.gameObject.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position = body.transform.position + (Vector3)body.velocity * Time.deltaTime;
            }
            List<BoxCollider2D> colliders = All<BoxCollider2D>().Where(other => other.enabled && other.gameObject.activeInHierarchy).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            // Only a collider on the body's own object moves with it here; Unity also counts
            // colliders on the body's child objects.
            foreach (BoxCollider2D mover in bodies.Select(body => body.GetComponent<BoxCollider2D>()).Where(colliders.Contains))
            {
                foreach (BoxCollider2D other in colliders.Where(other => other.gameObject != mover.gameObject && Overlap(mover, other)))
                {
                    now.Add((mover, other));
                }
            }
            foreach ((BoxCollider2D mover, BoxCollider2D other) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                if (mover.isTrigger || other.isTrigger)
                {
                    SendAll(mover.gameObject, "OnTriggerEnter2D", other);
                    SendAll(other.gameObject, "OnTriggerEnter2D", mover);
                }
                else
                {
                    SendAll(mover.gameObject, "OnCollisionEnter2D", new Collision2D(other));
                    SendAll(other.gameObject, "OnCollisionEnter2D", new Collision2D(mover));
                }
            }
            touching = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 apart = a.transform.position - b.transform.position;
            // Boxes are centred on their object and use size alone; Unity also applies the
            // collider's offset and the transform's scale and rotation.
            return Mathf.Abs(apart.x) * 2 < a.size.x + b.size.x && Mathf.Abs(apart.y) * 2 < a.size.y + b.size.y;
        }
    }
}
