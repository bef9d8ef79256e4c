// Part of the host, the stand-in for the Unity player: small helpers that make a scene's objects
// the way a scene file holds them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    static class Build
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>A blank placeholder asset, one for each name.</summary>
        public static T Asset<T>(string name) where T : Object, new()
        {
            if (!assets.TryGetValue(typeof(T).Name + name, out Object asset)) assets[typeof(T).Name + name] = asset = new T { name = name };
            return (T)asset;
        }

        /// <summary>Fills each empty public Sprite and AudioClip field with a placeholder named after it.</summary>
        public static T Placeholders<T>(T script)
        {
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(script) != null) continue;
                if (field.FieldType == typeof(Sprite)) field.SetValue(script, Asset<Sprite>(field.Name));
                else if (field.FieldType == typeof(AudioClip)) field.SetValue(script, Asset<AudioClip>(field.Name));
            }
            return script;
        }

        public static GameObject Obj(string name, Transform parent, float x, float y, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0f);
            go.SetActive(active);
            return go;
        }

        public static Image Img(string name, Transform parent, float x, float y, string sprite, bool active = true)
        {
            Image image = Obj(name, parent, x, y, active).AddComponent<Image>();
            image.sprite = sprite == null ? null : Asset<Sprite>(sprite);
            return image;
        }

        public static Text Txt(string name, Transform parent, float x, float y, string text = "")
        {
            Text label = Obj(name, parent, x, y).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick, string sprite = "button")
        {
            Button button = Img(name, parent, x, y, sprite).gameObject.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>A 90 by 90 box that lands dice and operators in slots.</summary>
        public static BoxCollider2D Box(GameObject go)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(90f, 90f);
            return box;
        }

        public static T Tween<T>(GameObject go, float duration) where T : Tweener, new()
        {
            T tween = go.AddComponent<T>();
            tween.duration = duration;
            return tween;
        }

        /// <summary>A panel that grows from nothing when its TweenScale plays forward.</summary>
        public static TweenScale Shrunk(GameObject go)
        {
            go.transform.localScale = Vector3.zero;
            return Tween<TweenScale>(go, 0.3f);
        }

        /// <summary>A panel that slides in from off screen when its TweenPosition plays forward.</summary>
        public static TweenPosition SlidOut(GameObject go, float fromY)
        {
            TweenPosition tween = Tween<TweenPosition>(go, 0.3f);
            tween.from = new Vector3(go.transform.localPosition.x, fromY, 0f);
            tween.to = go.transform.localPosition;
            go.transform.localPosition = tween.from;
            return tween;
        }

        public static void Camera()
        {
            GameObject camera = Obj("Main Camera", null, 0f, 0f);
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.AddComponent<Camera>();
        }
    }
}
