// Stand-in for the Unity engine (UnityEngine): the built-in components and assets that the game
// uses, keeping their state. Nothing is drawn, animated, simulated or heard.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    /// <summary>Keeps the clip length that the scene gives it and its float parameters.</summary>
    public class Animator : Behaviour
    {
        public float clipLength = 1f;
        [SerializeField] string state = "";
        readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();

        public string currentState { get { return state; } }

        public void Play(string stateName) { state = stateName; }
        public void Play(int stateNameHash, int layer, float normalizedTime) { }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { length = clipLength > 0 ? clipLength : 1f };
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>A device: plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class RectTransform : Component
    {
        public Vector3 anchoredPosition3D;
    }
}
