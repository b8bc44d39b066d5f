// The start: plays Unity's part for the game's scripts. It holds the scene list, runs frames of
// 1/30 s without sleeping and carries typed commands to the objects of the loaded scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace CardFightPro.Host
{
    public static class Game
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Forgets everything, loads scene 0 and runs it for a frame.</summary>
        public static void Start()
        {
            Engine.Reset();
            // The build list has to be set before LoadScene(0) so that index 0 refers to Splash,
            // the first entry of Scenes.List.
            SceneManager.SetBuildList(Scenes.List);
            SceneManager.LoadScene(0);
            Engine.Frame(FrameTime);
        }

        public static void Wait(float seconds)
        {
            // Seconds become whole frames, never fewer than one. Wait(0.1) gives 0.1 × 30 = 3
            // frames. Wait(0.01) gives 0.3, which rounds to 0 and is raised to 1.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                Engine.Frame(FrameTime);
            }
        }

        /// <summary>
        /// GameObject.Find, but a segment NAME#N picks the N-th (from 0) active sibling of that name.
        /// </summary>
        static GameObject Target(string path)
        {
            // Example: "Hud/Cards/Card#2/Label" splits into four segments with the first '#' at
            // index 2. GameObject.Find resolves "Hud/Cards", then the loop takes its third active
            // child named Card, and then that child's first active child named Label.
            string[] parts = path.Split('/');
            int chosen = Array.FindIndex(parts, p => p.Contains('#'));
            // If no segment has '#', chosen is -1 and Find gets the whole path. If the first
            // segment has one, target starts null and the loop searches the scene's root objects.
            // Otherwise Find resolves only the segments before it.
            GameObject target = chosen != 0 ? GameObject.Find(chosen < 0 ? path : string.Join("/", parts, 0, chosen)) : null;
            // From the first '#' segment on, every segment is matched among children, and a plain
            // segment counts as NAME#0. A step that finds nothing ends the loop. Only the step at
            // index 0 may start with no target, which means the search is among the roots.
            for (int i = Math.Max(chosen, 0); chosen >= 0 && i < parts.Length && (target != null || i == 0); i++)
            {
                string[] name = parts[i].Split('#');
                IEnumerable<Transform> siblings = target != null
                    ? target.transform.Cast<Transform>()
                    : Engine.SceneObjects(false).Where(g => g.transform.parent == null).Select(g => g.transform);
                // Only objects whose own activeSelf is true count, and the number after '#' skips
                // that many matches in sibling order. A count past the last match leaves next null
                // and ends in the ArgumentException below. Text after '#' that is not an integer
                // makes int.Parse throw.
                Transform next = siblings.Where(t => t.name == name[0] && t.gameObject.activeSelf)
                    .Skip(name.Length > 1 ? int.Parse(name[1], CultureInfo.InvariantCulture) : 0).FirstOrDefault();
                target = next != null ? next.gameObject : null;
            }
            if (target == null)
            {
                throw new ArgumentException("No active object at " + path);
            }
            return target;
        }

        /// <summary>Runs one command line and the frame after it; returns what it prints.</summary>
        public static string Run(string line)
        {
            // Words are split on spaces with empty ones dropped, so repeated spaces count as one.
            // No argument can hold a space, except send's trailing value.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            string output = "";
            switch (words[0])
            {
                // wait runs its own frames and returns at once, skipping the extra frame at the
                // end of Run. quit and unknown commands also return early.
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "";
                case "send":
                    // Words after the method name are joined back with single spaces: "send Hud
                    // SetText hello   world" calls SetText("hello world") on Hud. With no such
                    // words the argument is null.
                    Target(words[1]).SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    break;
                case "tap":
                    PointerDown(Target(words[1]));
                    break;
                case "drag":
                    GameObject dragged = Target(words[1]);
                    PointerDown(dragged);
                    FingerGestures.SimulateDrag(dragged, dragged.transform.position, Point(words, 2));
                    break;
                case "swipe":
                    // A swipe names no object. It goes to the first InputManager found, from the
                    // point in words 1–2 to the point in words 3–4.
                    InputManager swiped = Object.FindObjectOfType<InputManager>();
                    if (swiped == null)
                    {
                        throw new ArgumentException("No InputManager in the scene");
                    }
                    FingerGestures.SimulateSwipe(swiped.gameObject, Point(words, 1), Point(words, 3));
                    break;
                case "hold":
                    GameObject held = Target(words[1]);
                    PointerDown(held);
                    FingerGestures.SimulateLongPress(held, held.transform.position);
                    break;
                case "key":
                    // The key name is matched to KeyCode ignoring case, so "key escape" presses
                    // Escape. A name the enum lacks throws ArgumentException.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "load":
                    int index;
                    // A number is taken as a build index, so "load 2" names the third entry of
                    // Scenes.List, CFPTScene. Any other word is looked up as a scene name.
                    if (int.TryParse(words[1], out index))
                    {
                        SceneManager.LoadScene(index);
                    }
                    else
                    {
                        SceneManager.LoadScene(words[1]);
                    }
                    break;
                case "show":
                    output = Show(words.Length > 1 ? words[1] : null);
                    break;
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    return "Unknown command: " + words[0];
            }
            if (!Engine.QuitRequested)
            {
                Engine.Frame(FrameTime);
            }
            return output;
        }

        static Vector2 Point(string[] words, int first)
        {
            return new Vector2(float.Parse(words[first], CultureInfo.InvariantCulture), float.Parse(words[first + 1], CultureInfo.InvariantCulture));
        }

        static void PointerDown(GameObject target)
        {
            // Only handlers on the object itself are called. Each gets its own event data, with
            // pointerPress set to the object and position taken from its transform position.
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(new PointerEventData { pointerPress = target, position = target.transform.position });
            }
        }

        /// <summary>The active hierarchy: names, component types, texts, fill amounts, camera depth modes, toggles, animator triggers.</summary>
        public static string Show(string path = null)
        {
            StringBuilder text = new StringBuilder();
            IEnumerable<GameObject> roots = path == null
                ? Engine.SceneObjects(false).Where(g => g.transform.parent == null)
                : new[] { Target(path) };
            foreach (GameObject root in roots)
            {
                Describe(root, 0, text);
            }
            return text.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder text)
        {
            // Each object takes one line, indented two spaces per level. Its component types
            // follow in GetComponents order, with Transform left out. For example, an object Score
            // at depth 1 holding only a Text that shows 12 prints as two spaces, then Score [Text]
            // "12".
            text.Append(' ', depth * 2).Append(go.name);
            List<string> parts = new List<string>();
            foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                parts.Add(c.GetType().Name);
            }
            text.Append(" [").Append(string.Join(", ", parts)).Append(']');
            Text label = go.GetComponent<Text>();
            if (label != null)
            {
                text.Append(" \"").Append(label.text).Append('"');
            }
            InputField input = go.GetComponent<InputField>();
            if (input != null)
            {
                text.Append(" input=\"").Append(input.text).Append('"');
            }
            Image image = go.GetComponent<Image>();
            // Fill is printed only below 1, with at most two decimals: 0.333 shows as fill=0.33,
            // and a full image shows nothing.
            if (image != null && image.fillAmount < 1f)
            {
                text.Append(" fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            Camera camera = go.GetComponent<Camera>();
            if (camera != null && camera.depthTextureMode != DepthTextureMode.None)
            {
                text.Append(" depth=").Append(camera.depthTextureMode);
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                text.Append(toggle.isOn ? " on" : " off");
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator != null && animator.Triggers.Count > 0)
            {
                text.Append(" triggers=").Append(string.Join(",", animator.Triggers));
            }
            text.Append('\n');
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Describe(child.gameObject, depth + 1, text);
                }
            }
        }
    }
}
