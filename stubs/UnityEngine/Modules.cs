// Stand-in for the Unity engine: NavMeshAgent, SpriteAtlas and SceneManager, each in its own namespace.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    // Each frame walks its transform straight to destination at speed.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool moving;
        public Vector3 destination
        {
            get => moving ? target : transform.position;
            set => (target, moving) = (value, true);
        }
        internal void Move(float dt)
        {
            var d = target - transform.position;
            float m = d.magnitude, s = speed * dt;
            if (moving) transform.position = m <= s ? target : transform.position + d * (s / m);
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> sprites = new List<Sprite>();
        public void Add(Sprite sprite) => sprites.Add(sprite);
        public Sprite GetSprite(string name) => sprites.Find(s => s.name == name);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
