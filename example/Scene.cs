/*
 * Builds one editor scene in the console: two UI documents, a shared counter Image and
 * ImageDownloader, and four scripts wired together by reflection. The constructor has to finish
 * before Send or Screen is used, because it first fills every private field and only then runs
 * each script's Start. Send finds an element by name in the main document and either clicks it or
 * parses text into its value. Screen walks both documents and reports the card's named elements,
 * the foldout states, the two full-text labels, the counter image and the clipboard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UIElements;
using Image = UnityEngine.UI.Image;

// The Unity editor's part: loads the views, makes the scene's objects, sets their [SerializeField] fields
// as scene loading does, calls each Start, hands typed input to the editor view and shows the screen as text
public class Scene
{
    public readonly UIDocument main = View("Editor.uxml");
    public readonly UIDocument card = View("Card.uxml");
    public readonly Image counterImage = new Image();
    public readonly ImageDownloader downloader = new ImageDownloader();

    public Scene()
    {
        var counterEditor = new Counter_Editor();
        var counter = new Counter();
        var abilityData = new AbilityData();
        var abilityCodes = new Ability_Codes();
        var cardColors = new Card_colors();
        // Two categories with different tints and icon sizes, which the card tests expect back
        // when each one is chosen.
        var categories = new List<Category_Editor> { Category("Attack", new Color(0.8f, 0.2f, 0.2f, 1f), new Vector2(64, 64)), Category("Support", new Color(0.2f, 0.6f, 0.9f, 1f), new Vector2(48, 56)) };

        // Blank textures: the renderer that draws into them is not rebuilt
        Set(downloader, "cardTexture", new RenderTexture(400, 560, 0, RenderTextureFormat.ARGB32), "counterTexture", new RenderTexture(200, 200, 0, RenderTextureFormat.ARGB32));
        Set(counterEditor, "character", counterImage);
        Set(counter, "document", main, "chara", counterImage, "downloader", downloader, "load", counterEditor);
        Set(abilityData, "mainview", main, "cardView", card);
        Set(abilityCodes, "mainDocument", main, "changer", new TextChanger());
        Set(cardColors, "mainDocument", main, "cardDocument", card, "categories", categories);

        // Start runs only after every Set call above, so any script can rely on all its fields
        // being filled; counterEditor is given its field but is not in this list.
        foreach (var script in new MonoBehaviour[] { counter, abilityData, abilityCodes, cardColors })
        {
            // GetMethod with NonPublic finds only a non-public instance Start, and a script
            // without one gets null here, so the Invoke call throws.
            script.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(script, null);
        }
    }

    /// <summary>
    /// The path is BaseDirectory/HTMLTemplate/file; the UXML is not read until rootVisualElement is
    /// first used.
    /// </summary>
    static UIDocument View(string file) => new UIDocument { visualTreeAsset = Path.Combine(AppContext.BaseDirectory, "HTMLTemplate", file) };

    // The icon is a blank placeholder sprite
    static Category_Editor Category(string name, Color color, Vector2 size)
    {
        var icon = Sprite.Create(new Texture2D(1, 1, TextureFormat.ARGB32, false), new Rect(0, 0, 1, 1), new Vector2(.5f, .5f));
        icon.name = $"{name} icon";
        return new Category_Editor { name = name, cardColor = color, newSize = size, icon = icon };
    }

    // Field name, value, field name, value...
    public static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Only a non-public instance field found on the target's type matches; an unknown name
            // makes GetField return null and throw, and an odd count of arguments runs past the
            // end of the array.
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }

    // "NAME VALUE" sets the named field and sends its change; "NAME" alone clicks the named button
    public void Send(string line)
    {
        // The line splits at the first space only: "AB_2_Details  Heals " gives "AB_2_Details" and
        // " Heals ", and "Secondary_Name " gives an empty value.
        var parts = line.Split(' ', 2);
        // Q searches depth first from the root and takes the first match; Program catches the
        // ArgumentException and prints it.
        var element = main.rootVisualElement.Q<VisualElement>(parts[0]) ?? throw new ArgumentException($"no element named {parts[0]}");
        if (parts.Length == 1)
        {
            // The click reaches only callbacks registered on this very element.
            element.SendEvent(new ClickEvent());
        }
        else
        {
            // An element that is not a field throws NotSupportedException here.
            element.SetValueFromText(parts[1]);
        }
    }

    public string Screen()
    {
        var screen = new StringBuilder();
        // Tree leaves out the root; unnamed elements are skipped, and an element that is not a
        // Label prints empty text.
        foreach (var element in Tree(card.rootVisualElement).Where(e => e.name != null))
        {
            screen.AppendLine($"{element.name}: {(element as Label)?.text} {element.style}");
        }
        var root = main.rootVisualElement;
        foreach (var foldout in Tree(root).OfType<Foldout>())
        {
            // Display None wins over the value: a closed, visible foldout prints "shown", and an
            // open one prints "open".
            screen.Append($"{foldout.name} {(foldout.style.display == DisplayStyle.None ? "hidden" : foldout.value ? "open" : "shown")}, ");
        }
        var rect = counterImage.rectTransform;
        screen.AppendLine($"\nAB_FULL:\n{root.Q<Label>("AB_FULL").text}\nNOTES_FULL:\n{root.Q<Label>("NOTES_FULL").text}");
        screen.AppendLine($"counter image: {rect.localPosition}, {rect.sizeDelta}, sprite {counterImage.sprite?.rect}");
        return screen.Append($"clipboard: {GUIUtility.systemCopyBuffer}").ToString();
    }

    /// <summary>
    /// Pre-order: each child comes before its own subtree, so a root with children A (holding B)
    /// and C yields A, B, C.
    /// </summary>
    static IEnumerable<VisualElement> Tree(VisualElement element) => element.Children().SelectMany(child => Tree(child).Prepend(child));
}
