// Part of the host, the stand-in for the Unity player: it starts the build at Scene_Splash, turns
// the typed commands (tap, drag, wait, load) into the frames and the scripts' own handlers, as the
// player's event system would, and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Game
    {
        /// <summary>Where a drag "away" ends: on no slot and no tray.</summary>
        static readonly Vector3 Away = new Vector3(0f, -550f, 0f);

        static readonly Dictionary<AudioSource, int> soundsShown = new Dictionary<AudioSource, int>();
        static int moviesShown;

        public static void Boot()
        {
            Scenes.Register();
            Engine.Boot("Scene_Splash");
            Engine.Frame();
        }

        /// <summary>Runs one command line and returns the screen after it.</summary>
        public static string Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault() ?? string.Empty;
            if (command == "tap" && words.Length == 2) Tap(words[1]);
            else if (command == "drag" && words.Length == 3) Drag(words[1], words[2]);
            else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
            else if (command == "load" && words.Length == 2) Frames(() => SceneManager.LoadScene(words[1]));
            else return "commands: tap NAME, drag NAME TARGET|away, wait SECONDS, load SCENE\n";
            return Screen();
        }

        static void Tap(string name)
        {
            Button button = GameObject.Find(name)?.GetComponent<Button>();
            if (button == null || !OnScreen(button.transform)) throw new ArgumentException("no button " + name + " on the screen");
            Frames(() =>
            {
                if (!button.interactable || !button.isActiveAndEnabled) return;
                EventSystem.current.SetSelectedGameObject(button.gameObject);
                button.onClick.Invoke();
            });
        }

        /// <summary>Begin drag at the object, a few frames of moving the pointer to the target, a frame
        /// for the colliders to meet, then end drag.</summary>
        static void Drag(string name, string target)
        {
            GameObject dragged = GameObject.Find(name) ?? throw new ArgumentException("no " + name + " on the screen");
            Vector3 from = dragged.transform.position;
            Vector3 to = target == "away" ? Away : (GameObject.Find(target) ?? throw new ArgumentException("no " + target + " on the screen")).transform.position;
            PointerEventData data = new PointerEventData(EventSystem.current);
            Input.mousePosition = from;
            Engine.Frame(() => Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data)));
            for (int step = 1; step <= 4; step++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, step / 4f);
                Engine.Frame(() => Send<IDragHandler>(dragged, h => h.OnDrag(data)));
            }
            Frames(() => Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data)));
        }

        /// <summary>Only enabled handlers on an active object take the event.</summary>
        static void Send<T>(GameObject target, Action<T> handle) where T : class
        {
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour behaviour && behaviour.isActiveAndEnabled) handle(handler);
            }
        }

        static void Wait(float seconds)
        {
            for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--) Engine.Frame();
        }

        /// <summary>The input's frame, and the next one, in which a newly loaded scene starts.</summary>
        static void Frames(Action input)
        {
            Engine.Frame(input);
            Engine.Frame();
        }

        /// <summary>The scene's name, then each shown object: its text, sprite, fill, colour and alpha;
        /// then the music, the sounds and any movie played since the last screen.</summary>
        public static string Screen()
        {
            StringBuilder screen = new StringBuilder("== " + Engine.ActiveScene + "\n");
            foreach (Transform root in Engine.Roots.ToList()) Show(root, screen);
            AudioSource music = GameObject.Find("BGMObject")?.GetComponent<AudioSource>();
            if (music != null && music.isPlaying) screen.Append("music: " + music.clip.name + ", volume " + music.volume + "\n");
            foreach (string source in new[] { "AudioObject", "BGMObject" })
            {
                AudioSource audio = GameObject.Find(source)?.GetComponent<AudioSource>();
                if (audio == null) continue;
                soundsShown.TryGetValue(audio, out int shown);
                if (audio.OneShots.Count > shown) screen.Append("sounds: " + string.Join(", ", audio.OneShots.Skip(shown).Select(c => c.name)) + "\n");
                soundsShown[audio] = audio.OneShots.Count;
            }
            if (Handheld.MoviesPlayed > moviesShown) screen.Append("movie: " + Handheld.LastMovie + "\n");
            moviesShown = Handheld.MoviesPlayed;
            return screen.ToString();
        }

        static void Show(Transform item, StringBuilder screen)
        {
            if (!Shown(item)) return;
            Vector3 position = item.position;
            Image image = item.GetComponent<Image>();
            Text text = item.GetComponent<Text>();
            CanvasGroup group = item.GetComponent<CanvasGroup>();
            StringBuilder line = new StringBuilder();
            if (image != null && image.enabled && image.sprite != null)
            {
                line.Append(" [" + image.sprite.name + "]");
                if (image.fillAmount != 1f) line.Append(" fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                if (image.color != Color.white) line.Append(" " + ColourName(image.color));
            }
            if (item.GetComponent<BoxCollider2D>() != null && item.gameObject.tag == "Untagged")
            {
                GameObject slot = GameObject.FindGameObjectsWithTag("EmptyDiceContainer").FirstOrDefault(s => s.transform.position == position);
                if (slot != null) line.Append(" in " + slot.name);
            }
            if (text != null && text.text != string.Empty) line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
            if (group != null && group.alpha < 1f) line.Append(" alpha " + group.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            if (item.GetComponent<Button>() is Button button && !button.interactable) line.Append(" (not interactable)");
            if (line.Length > 0) screen.Append(item.gameObject.name + line + "\n");
            foreach (Transform child in item) Show(child, screen);
        }

        /// <summary>Active, not shrunk to nothing and not slid off the screen.</summary>
        static bool Shown(Transform item) =>
            item.gameObject.activeSelf && item.localScale.x != 0f && item.localScale.y != 0f
            && Math.Abs(item.position.x) <= 400f && Math.Abs(item.position.y) <= 700f;

        static bool OnScreen(Transform item) => Shown(item) && (item.parent == null || OnScreen(item.parent));

        static readonly (string name, float r, float g, float b)[] Colours =
        {
            ("white", 1f, 1f, 1f), ("black", 0f, 0f, 0f), ("red", 1f, 0f, 0f), ("yellow", 1f, 0.922f, 0.016f),
            ("yellow", 1f, 0.807f, 0f), ("blue", 0f, 0.545f, 1f), ("grey", 0.5f, 0.5f, 0.5f),
        };

        static string ColourName(Color c)
        {
            var known = Colours.FirstOrDefault(k => Math.Abs(k.r - c.r) < 0.01f && Math.Abs(k.g - c.g) < 0.01f && Math.Abs(k.b - c.b) < 0.01f);
            string name = known.name ?? c.ToString();
            return c.a < 1f ? name + " alpha " + c.a.ToString("0.00", CultureInfo.InvariantCulture) : name;
        }
    }
}
