// The scene builders' kit: makes in code what Unity's scene files hold (objects, components,
// UI elements and inspector fields).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {

        /// <summary>A scene root, off until the whole scene is built.</summary>
        public static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>A GameObject under parent (null: a scene root) with the given components.</summary>
        public static GameObject Go(string name, Transform parent, params Type[] comps)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type type in comps) go.AddComponent(type);
            return go;
        }

        /// <summary>A new GameObject under parent holding one component T, which is returned.</summary>
        public static T Add<T>(string name, Transform parent) where T : Component
        {
            return Go(name, parent).AddComponent<T>();
        }

        /// <summary>A UI object: a GameObject with a RectTransform, under parent.</summary>
        public static GameObject Ui(string name, Transform parent, params Type[] comps)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type type in comps) go.AddComponent(type);
            return go;
        }

        public static RectTransform Rect(string name, Transform parent)
        {
            return (RectTransform)Ui(name, parent).transform;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, string sprite = null)
        {
            Image image = Ui(name, parent).AddComponent<Image>();
            if (sprite != null) image.sprite = Sprite(sprite);
            return image;
        }

        /// <summary>A Button with an Image and a child Text "Text"; onClick (if any) is added as its listener.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = "")
        {
            GameObject go = Ui(name, parent, typeof(Image));
            Button button = go.AddComponent<Button>();
            button.targetGraphic = go.GetComponent<Image>();
            Text(name == "Text" ? "Label" : "Text", go.transform, label);
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>A Toggle with a "Background" Image as its target graphic.</summary>
        public static Toggle Toggle(string name, Transform parent, bool isOn = false)
        {
            GameObject go = Ui(name, parent);
            Image background = Image("Background", go.transform);
            Toggle toggle = go.AddComponent<Toggle>();
            toggle.targetGraphic = background;
            toggle.isOn = isOn;
            return toggle;
        }

        public static Slider Slider(string name, Transform parent, float value = 0, float min = 0, float max = 1)
        {
            Slider slider = Ui(name, parent).AddComponent<Slider>();
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = value;
            return slider;
        }

        /// <summary>An InputField whose child Text "Text" shows what is typed, as its text component does.</summary>
        public static InputField InputField(string name, Transform parent, string text = "")
        {
            GameObject go = Ui(name, parent, typeof(Image));
            Text shown = Text("Text", go.transform, text);
            InputField field = go.AddComponent<InputField>();
            field.text = text;
            field.onValueChanged.AddListener(value => shown.text = value);
            return field;
        }

        /// <summary>A blank placeholder sprite with a name, standing for the art.</summary>
        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        /// <summary>Dialog lines of a dialog clip, as start/end pairs.</summary>
        public static DialogPackage Dialogs(params float[] times)
        {
            DialogPackage package = new DialogPackage { Times = new DialogTimes[times.Length / 2] };
            for (int i = 0; i < package.Times.Length; i++)
            {
                package.Times[i] = Line(times[2 * i], times[2 * i + 1]);
            }
            return package;
        }

        public static DialogTimes Line(float start, float end)
        {
            return new DialogTimes { StartTime = start, EndTime = end };
        }

        /// <summary>An object by path from a scene root ("Canvas/Menu/Play"), inactive ones too; null if none.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in SceneRoots())
            {
                if (root.name != parts[0]) continue;
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>Every root object, of the scene and kept across loads, in the order made.</summary>
        public static GameObject[] SceneRoots()
        {
            return SceneManager.GetActiveScene().GetRootGameObjects();
        }
    }
}
