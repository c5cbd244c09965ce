// Stand-in for Unity's rendering, audio and UI parts that the scripts touch (Sprite,
// SpriteRenderer, AudioClip, AudioSource, TextMesh, ParticleSystem, GUI; UnityEngine.UI: Text,
// Slider, Image, Button, CanvasScaler; UnityEngine.EventSystems; TMPro: TextMeshProUGUI). Art and
// sound are blank named placeholders; what is played or drawn is recorded so a run can show it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Host side: the clips played, oldest first.</summary>
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { if (clip != null) played.Add(clip); }
    }

    public class TextMesh : Component { public string text = ""; }
    public class ParticleSystem : Component { }
    public class Camera : Behaviour { }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        /// <summary>Host side: the labels drawn in the last frame.</summary>
        public static IReadOnlyList<string> Labels => labels;
        public static void Label(Rect position, string text) => labels.Add(text);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => Engine.Guard(() => { foreach (UnityAction a in listeners.ToList()) a(); });
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Slider : Behaviour
    {
        float min = 0f, max = 1f, current;
        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class CanvasScaler : Behaviour { public float matchWidthOrHeight; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    /// <summary>Host side: a pointer pressed, dragged or lifted on an object reaches its handlers.</summary>
    public static class PointerInput
    {
        public static void Down(GameObject target, Vector2 at)
        {
            foreach (var h in target.GetComponents<IPointerDownHandler>()) Engine.Guard(() => h.OnPointerDown(new PointerEventData { position = at }));
        }
        public static void Drag(GameObject target, Vector2 at)
        {
            foreach (var h in target.GetComponents<IDragHandler>()) Engine.Guard(() => h.OnDrag(new PointerEventData { position = at }));
        }
        public static void Up(GameObject target, Vector2 at)
        {
            foreach (var h in target.GetComponents<IPointerUpHandler>()) Engine.Guard(() => h.OnPointerUp(new PointerEventData { position = at }));
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour { public string text = ""; }
}
