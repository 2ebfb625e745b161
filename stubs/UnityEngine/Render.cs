// Stand-in for the Unity engine's camera, sound and renderer parts: nothing is drawn or heard;
// components hold their values, and a played clip's name is written to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera on the first active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return EngineHost.Live<Camera>().FirstOrDefault(camera => camera.gameObject.tag == "MainCamera"); }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// A blank clip of lengthSamples / frequency seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + clip.name);
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

        public void SetTexture(string name, Texture value) => m_textures[name] = value;
        public Texture GetTexture(string name) => m_textures.TryGetValue(name, out Texture value) ? value : null;
        public void SetTextureOffset(string name, Vector2 value) => m_offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => m_offsets.TryGetValue(name, out Vector2 value) ? value : new Vector2(0, 0);
    }

    public class MeshRenderer : Component
    {
        public Material[] materials;
    }

    public class SpriteRenderer : Component
    {
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] m_positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public Vector3 GetPosition(int index) => m_positions[index];
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1.0f;
    }
}
