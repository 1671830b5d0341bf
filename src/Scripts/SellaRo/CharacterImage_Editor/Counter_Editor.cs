/*
 * Lets the user pick a PNG in a Windows file browser and shows it as the sprite of a uGUI Image.
 * The browser callback starts a coroutine that loads the file as a texture and builds a
 * centre-pivoted sprite covering all of it; failures are only logged and leave the image
 * unchanged.
 */
using AnotherFileBrowser.Windows;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Counter_Editor : MonoBehaviour
{
    [SerializeField] Image character;

    public void OpenFileBrowser()
    {
        BrowserProperties bp = new BrowserProperties();
        bp.filter = "PNG files | *.png";
        bp.filterIndex = 0;

        new FileBrowser().OpenFileBrowser(bp, path =>
        {
            StartCoroutine(LoadImage(path));
        });
    }

    IEnumerator LoadImage(string path)
    {
        using var uwr = UnityWebRequestTexture.GetTexture(path);
        yield return uwr.SendWebRequest();

        if (uwr.result == UnityWebRequest.Result.ConnectionError || uwr.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.Log(uwr.error);
        }
        else
        {
            var txtr = DownloadHandlerTexture.GetContent(uwr);
            var spr = Sprite.Create(txtr, new Rect(0, 0, txtr.width, txtr.height), new Vector2(.5f, .5f));
            character.sprite = spr;
        }
    }
}
