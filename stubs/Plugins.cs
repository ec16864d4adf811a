// Plain stand-ins for the other outside packages the scripts use:
// - FMODUnity (the FMOD audio engine): RuntimeManager.PlayOneShot prints the event path (and the
//   position) through Sink, so a run shows each sound; EventRefAttribute.
// - TMPro (TextMeshPro): TMP_Text.text and TextMeshProUGUI.
// - Sirenix (Odin Inspector and Serializer) and Databox.OdinSerializer: SerializedMonoBehaviour
//   and OdinSerializeAttribute; the inspector's dictionaries are filled by the host.
// - PowerTools (SpriteAnim package, a small replacement): SpriteAnim plays a clip and fires its
//   events; SpriteAnimNodes holds node offsets (set by the host, as a clip would) from the object,
//   flipped with its x scale.
using System;
using System.Linq;
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static Action<string> Sink = Console.WriteLine;

        public static void PlayOneShot(string path, Vector3 position = default) =>
            Sink("sound: " + path + (position == Vector3.zero ? "" : " at " + position));
    }

    [AttributeUsage(AttributeTargets.Field)] public class EventRefAttribute : Attribute { }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : MonoBehaviour { }
}

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class OdinSerializeAttribute : Attribute { }
}

namespace Databox.OdinSerializer
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class OdinSerializeAttribute : Attribute { }
}

namespace PowerTools
{
    public class SpriteAnim : MonoBehaviour
    {
        float time, speed = 1;

        public AnimationClip Clip { get; private set; }
        public float Time => time;

        /// <summary>Starts the clip from its beginning.</summary>
        public void Play(AnimationClip clip, float speed = 1)
        {
            this.speed = speed;
            Clip = clip;
            time = 0;
        }

        void Update()
        {
            if (Clip == null) return;
            float before = time;
            time += UnityEngine.Time.deltaTime * speed;
            foreach (var e in Clip.events)
            {
                // Events between the last frame and this one, on each pass of a looping clip.
                for (float t = e.time; t < time; t += Clip.isLooping && Clip.length > 0 ? Clip.length : float.MaxValue)
                    if (t >= before) foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(script, e.functionName);
            }
        }
    }

    public class SpriteAnimNodes : MonoBehaviour
    {
        public Vector3[] nodeOffsets = new Vector3[0];

        public Vector3 GetPosition(int node)
        {
            var offset = nodeOffsets[node];
            return transform.position + new Vector3(offset.x * Math.Sign(transform.lossyScale.x), offset.y, offset.z);
        }

        public void SetTransformFromNode(Transform target, int node)
        {
            if (target == null) return;
            target.position = GetPosition(node);
        }
    }
}
