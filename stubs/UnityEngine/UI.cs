// Stand-in para o Unity: UI (Button, Image, Slider, layout), TextMeshPro e o Post Processing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void AoClonar() => onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> ouvintes = new List<Action>();
            public void AddListener(Action call) => ouvintes.Add(call);
            public void Invoke() { foreach (Action a in ouvintes.ToList()) a(); }
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// minValue and maxValue are plain fields here, so changing them does not re-clamp value.
        /// Unity's setters re-apply the clamp.
        /// </summary>
        public float minValue, maxValue = 1f;
        float valor;
        public float value { get => valor; set => valor = Mathf.Clamp(value, minValue, maxValue); }
    }

    public abstract class LayoutGroup : Behaviour { }
    public class VerticalLayoutGroup : LayoutGroup { }

    public static class LayoutRebuilder
    {
        // Não há layout a refazer: nada é desenhado
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }

    public class PostProcessProfile : ScriptableObject
    {
        readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var s = new T();
            settings.Add(s);
            return s;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
    }

    public class PostProcessEffectSettings : ScriptableObject { }

    public class FloatParameter
    {
        public float value;
    }

    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter mixerRedOutRedIn = new FloatParameter { value = 100f };
        public FloatParameter mixerGreenOutGreenIn = new FloatParameter { value = 100f };
        public FloatParameter mixerBlueOutBlueIn = new FloatParameter { value = 100f };
    }
}
