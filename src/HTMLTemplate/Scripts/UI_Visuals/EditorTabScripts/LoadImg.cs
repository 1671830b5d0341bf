/*
 * Loads a PNG chosen in a Windows file browser, or any path UnityWebRequest accepts, into a
 * centre-pivoted Sprite wrapped as a UI Toolkit StyleBackground. OpenFileBrowserAsync turns the
 * browser's callback into an awaitable task and then awaits LoadImageAsync. On a failed request or
 * an empty selection, either method logs the error and returns a background built from a null
 * texture.
 */
using System.Threading.Tasks;
using AnotherFileBrowser.Windows;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UIElements;

public class LoadImg : MonoBehaviour
{
    public async Task<StyleBackground> LoadImageAsync(string path)
    {
        using var uwr = UnityWebRequestTexture.GetTexture(path);
        var operation = uwr.SendWebRequest();

        // Polls until the request finishes, yielding between checks instead of blocking the
        // thread.
        while (!operation.isDone)
        {
            await Task.Yield();
        }

        if (uwr.result == UnityWebRequest.Result.ConnectionError || uwr.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError(uwr.error);
            return (Texture2D)null;
        }
        else
        {
            var txtr = DownloadHandlerTexture.GetContent(uwr);
            var spr = Sprite.Create(txtr, new Rect(0, 0, txtr.width, txtr.height), new Vector2(.5f, .5f));

            return new StyleBackground(spr);
        }
    }

    public async Task<StyleBackground> OpenFileBrowserAsync()
    {
        var tcs = new TaskCompletionSource<string>();

        BrowserProperties bp = new BrowserProperties
        {
            filter = "PNG files | *.png",
            filterIndex = 0
        };

        new FileBrowser().OpenFileBrowser(bp, path =>
        {
            if (!string.IsNullOrEmpty(path))
            {
                tcs.SetResult(path);
            }
            else
            {
                // A null or empty path counts as no selection; the catch below turns this into the
                // empty background.
                tcs.SetException(new System.Exception("No file selected"));
            }
        });

        try
        {
            string filePath = await tcs.Task;
            return await LoadImageAsync(filePath);
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"File browser error: {ex.Message}");
            return (Texture2D)null;
        }
    }
}
