/*
 * Wires a UI Toolkit document's controls to the character image and its export actions: a rect
 * field moves and resizes a uGUI Image, one button opens a file picker through Counter_Editor, and
 * two buttons hand off to ImageDownloader to save PNG files.
 */
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Button = UnityEngine.UIElements.Button;

public class Counter : MonoBehaviour
{
    [SerializeField] UIDocument document;
    [SerializeField] Image chara;

    [SerializeField] ImageDownloader downloader;

    [SerializeField] Counter_Editor load;

    private void Start()
    {
        VisualElement html = document.rootVisualElement;
        var rectControl = html.Q<RectField>("Counter_control");
        rectControl.RegisterValueChangedCallback(evt => { RectChange(evt.newValue); });

        var buttonPick = html.Q<Button>("Counter_pick");
        buttonPick.RegisterCallback<ClickEvent>(evt => { load.OpenFileBrowser(); });

        var buttonDownload = html.Q<Button>("Counter_download");
        buttonDownload.RegisterCallback<ClickEvent>(evt => { downloader.DownloadNewCounter(); });

        var cardDownload = html.Q<Button>("Card_download");
        cardDownload.RegisterCallback<ClickEvent>(evt => { downloader.DownloadNewCard(); });
    }

    void RectChange(Rect value)
    {
        RectTransform rT = chara.rectTransform;
        // Position is truncated toward zero to whole units, e.g. an x of 12.7 becomes 12, while
        // width and height keep their fractions.
        rT.localPosition = new Vector2((int)value.x, (int)value.y);
        rT.sizeDelta = new Vector2(value.width, value.height);
    }
}
