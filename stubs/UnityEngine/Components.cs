// Stand-in for the Unity engine (UnityEngine): the components and assets that the project's scripts use.
// Nothing is rendered or heard: they keep the state that the scripts set and the host shows.
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        private bool playing;
        private float startedAt;

        // A clip that does not loop ends after its length (a placeholder clip is one second long).
        public bool isPlaying => playing && clip != null && (loop || Time.time < startedAt + clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() => playing = false;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Player.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = transform.position };
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Font font;
        public Vector2 pixelOffset;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class AudioClip : Object
    {
        public float length => 1;
    }

    public class Font : Object
    {
    }

    public class Material : Object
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

        /// <summary>Takes a PNG's size from its header; false when the bytes are no PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 };
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature))
                return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }
}
