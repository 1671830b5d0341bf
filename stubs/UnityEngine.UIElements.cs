// Stand-in for Unity's UI Toolkit (UnityEngine.UIElements): a UIDocument built from a UXML file, its elements and events.
// No renderer, layout or event propagation: styles are stored as set, and an event reaches the element it is sent to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public class UIDocument : MonoBehaviour
    {
        VisualElement root;

        // The path of the UXML file
        public string visualTreeAsset;

        /// <summary>
        /// In Unity visualTreeAsset is a VisualTreeAsset; here it is a file path, parsed on first
        /// access and kept.
        /// </summary>
        public VisualElement rootVisualElement => root ??= Load(XElement.Load(visualTreeAsset));

        // Element name to class; the name, text, value and display attributes
        static VisualElement Load(XElement node)
        {
            var element = (VisualElement)Activator.CreateInstance(Type.GetType($"{typeof(VisualElement).Namespace}.{node.Name.LocalName}") ?? typeof(VisualElement));
            element.name = (string)node.Attribute("name");
            if (element is TextElement textElement) textElement.text = (string)node.Attribute("text");
            if (node.Attribute("value") is { } value) element.SetValueFromText(value.Value);
            // Only an inline style of exactly "display: none" is read, whereas Unity parses any
            // inline USS.
            if ((string)node.Attribute("style") == "display: none") element.style.display = DisplayStyle.None;
            foreach (var child in node.Elements())
            {
                element.children.Add(Load(child));
            }
            return element;
        }
    }

    public class VisualElement
    {
        internal readonly List<VisualElement> children = new List<VisualElement>();
        Action<object> callbacks;

        public string name;
        public IStyle style { get; } = new InlineStyle();

        public IEnumerable<VisualElement> Children() => children;

        public T Q<T>(string name) where T : VisualElement
        {
            if (this is T found && this.name == name) return found;
            return children.Select(child => child.Q<T>(name)).FirstOrDefault(match => match != null);
        }

        public void RegisterCallback<T>(Action<T> callback) => callbacks += evt => { if (evt is T typed) callback(typed); };

        // The host's way to send an event, such as a click, to this element
        public void SendEvent(object evt) => callbacks?.Invoke(evt);

        // The host's way to set a field's value as a user types it
        public virtual void SetValueFromText(string text) => throw new NotSupportedException($"{name} takes no value");
    }

    public class TextElement : VisualElement
    {
        public string text;
    }

    public class Label : TextElement
    {
    }

    public class Button : TextElement
    {
    }

    public class ClickEvent
    {
    }

    public record ChangeEvent<T>(T previousValue, T newValue);

    public class BaseField<T> : VisualElement
    {
        T current;

        public T value
        {
            get => current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(current, value)) return;
                var previous = current;
                current = value;
                SendEvent(new ChangeEvent<T>(previous, value));
            }
        }

        public void SetValueWithoutNotify(T newValue) => current = newValue;

        public void RegisterValueChangedCallback(Action<ChangeEvent<T>> callback) => RegisterCallback(callback);

        public override void SetValueFromText(string text) => value = Parse(text);

        protected virtual T Parse(string text) => (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    public class TextField : BaseField<string>
    {
        public TextField() => SetValueWithoutNotify(string.Empty);

        public string text => value;
    }

    public class Toggle : BaseField<bool>
    {
    }

    public class Foldout : BaseField<bool>
    {
    }

    public class SliderInt : BaseField<int>
    {
    }

    public class DropdownField : BaseField<string>
    {
    }

    // "x y width height"
    public class RectField : BaseField<Rect>
    {
        protected override Rect Parse(string text)
        {
            var n = text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(part => float.Parse(part, CultureInfo.InvariantCulture)).ToArray();
            return new Rect(n[0], n[1], n[2], n[3]);
        }
    }

    // One button on at a time, the first at the start; set by the button's index
    public record struct ToggleButtonGroupState(int active);

    public class ToggleButtonGroup : BaseField<ToggleButtonGroupState>
    {
        protected override ToggleButtonGroupState Parse(string text) => new ToggleButtonGroupState(int.Parse(text));
    }

    public enum DisplayStyle
    {
        Flex,
        None
    }

    public record struct StyleBackground(Sprite sprite = null, Texture2D texture = null)
    {
        public static implicit operator StyleBackground(Texture2D texture) => new StyleBackground(texture: texture);
    }

    /// <summary>
    /// Unity's IStyle members are StyleLength, StyleColor and StyleEnum values; here they are plain
    /// floats, colours and enums, and a member never set reads as its default.
    /// </summary>
    public interface IStyle
    {
        DisplayStyle display { get; set; }
        float bottom { get; set; }
        float width { get; set; }
        float height { get; set; }
        Color color { get; set; }
        Color unityBackgroundImageTintColor { get; set; }
        StyleBackground backgroundImage { get; set; }
    }

    // Keeps what was set, to be shown as text
    class InlineStyle : IStyle
    {
        readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        T Get<T>([CallerMemberName] string key = null) => values.TryGetValue(key, out var value) ? (T)value : default;

        void Set(object value, [CallerMemberName] string key = null) => values[key] = value;

        public DisplayStyle display { get => Get<DisplayStyle>(); set => Set(value); }
        public float bottom { get => Get<float>(); set => Set(value); }
        public float width { get => Get<float>(); set => Set(value); }
        public float height { get => Get<float>(); set => Set(value); }
        public Color color { get => Get<Color>(); set => Set(value); }
        public Color unityBackgroundImageTintColor { get => Get<Color>(); set => Set(value); }
        public StyleBackground backgroundImage { get => Get<StyleBackground>(); set => Set(value); }

        public override string ToString() => string.Join(", ", values.Select(pair => $"{pair.Key} {pair.Value}"));
    }
}
