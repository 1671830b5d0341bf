/*
 * Exports two assigned textures as card.png and counter.png into the Downloads folder under the
 * user's profile, replacing files of those names. Each export copies the texture through a
 * temporary render texture into a readable Texture2D, encodes it as PNG, writes the bytes and
 * destroys the copy.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class ImageDownloader : MonoBehaviour
{
    [SerializeField] string fileName;
    [SerializeField] Texture cardTexture;
    [SerializeField] Texture counterTexture;

    public void DownloadNewCard()
    {
        var tex2d = TextureTo2D(cardTexture);
        File.WriteAllBytes(Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "Downloads"), "card.png"), tex2d.EncodeToPNG());
        Destroy(tex2d);
    }
    public void DownloadNewCounter()
    {
        var tex2d = TextureTo2D(counterTexture);
        File.WriteAllBytes(Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "Downloads"), "counter.png"), tex2d.EncodeToPNG());
        Destroy(tex2d);
    }

    Texture2D TextureTo2D(Texture texture)
    {
        Texture2D texture2D = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
        RenderTexture renderTexture = new RenderTexture(texture.width, texture.height, 0, RenderTextureFormat.ARGB32);
        // ReadPixels reads from the active render texture, so the target is made active before the
        // blit and read and reset to null afterwards.
        RenderTexture.active = renderTexture;
        Graphics.Blit(texture, renderTexture);
        texture2D.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
        texture2D.Apply();
        RenderTexture.active = null;
        renderTexture.Release();
        Destroy(renderTexture);

        return texture2D;
    }
}
