// Stand-in for the UnityEngine module (Unity is not served by any registry): only the members the scripts call.
// No renderer: textures are plain pixel arrays, and PNG encoding and decoding hand on to BigGustave.
using System;
using System.Collections;
using BigGustave;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenu : Attribute
    {
        public string menuName { get; set; }
    }

    public class Object
    {
        public string name;

        public override string ToString() => name;

        /// <summary>
        /// An empty body: Unity destroys the object, but here nothing happens to it.
        /// </summary>
        public static void Destroy(Object obj)
        {
        }
    }

    public class MonoBehaviour : Object
    {
        // Runs the routine to its end at once: the stand-ins' requests finish when they are sent
        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values are ignored, whereas Unity waits on each one and runs a yielded
            // IEnumerator as a nested coroutine.
            while (routine.MoveNext())
            {
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public record struct Vector2(float x, float y);

    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a);

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class GUIUtility
    {
        // The clipboard
        public static string systemCopyBuffer { get; set; }
    }

    public class RectTransform
    {
        public Vector2 localPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        /// <summary>
        /// The texture and pivot are ignored and only the rect is kept, unlike Unity, whose sprite
        /// keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public enum TextureFormat
    {
        ARGB32
    }

    public enum RenderTextureFormat
    {
        ARGB32
    }

    public class Texture : Object
    {
        public int width { get; }
        public int height { get; }
        internal readonly Pixel[] pixels;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Pixel[width * height];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
        }

        internal static Texture2D FromPng(byte[] data)
        {
            var png = Png.Open(data);
            var texture = new Texture2D(png.Width, png.Height, TextureFormat.ARGB32, false);
            for (int i = 0; i < texture.pixels.Length; i++)
            {
                texture.pixels[i] = png.GetPixel(i % png.Width, i / png.Width);
            }
            return texture;
        }

        // Copies the source rectangle of the active render texture to (destX, destY)
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                Array.Copy(from.pixels, ((int)source.y + y) * from.width + (int)source.x, pixels, (destY + y) * width + destX, (int)source.width);
            }
        }

        // Uploads to the graphics card in Unity; there is none here
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var builder = PngBuilder.Create(width, height, true);
            for (int i = 0; i < pixels.Length; i++)
            {
                builder.SetPixel(pixels[i], i % width, i / width);
            }
            return builder.Save();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height)
        {
        }

        public void Release()
        {
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies pixels in array order without scaling, whereas Unity's Blit scales the source to
        /// fill the destination.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) => Array.Copy(source.pixels, dest.pixels, dest.pixels.Length);
    }
}
