// Stand-in for Unity's Behaviour, MonoBehaviour and the few built-in components and assets the
// game names: MonoBehaviour's coroutines and Invoke calls are run by the Engine's frame loop;
// AudioSource records what it plays into Engine.Sounds (no sound device); colliders, particle
// systems, clips and textures only exist to be referenced.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // OnEnable / OnDisable when this changes on an active object.
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (this is MonoBehaviour mb)
                    Engine.Sync(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        // Runs at once up to the first yield; then resumed by Engine.Step. Not started on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                System.Console.Error.WriteLine("[engine] Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            var co = new Coroutine(this);
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.now + time, rate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.now + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;

        public void Play()
        {
            Engine.Sounds.Add("play " + name);
        }

        public void Stop()
        {
            Engine.Sounds.Add("stop " + name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Engine.Sounds.Add(clip == null ? "null" : clip.name);
        }
    }

    public class AudioClip : Object
    {
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class BoxCollider2D : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
