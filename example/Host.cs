// The host: it plays the Unity engine's part for the game and no more. It puts the game's Main on a GameObject,
// starts it, then runs one frame (Update, OnGUI) after each command read from standard input:
//   show | click PATH | hover PATH | leave PATH | drag PATH DX | type PATH TEXT | gui CAPTION | wait N
// PATH is an object's path from its root, e.g. MainPanelGui/PlayButton.
using System;
using System.IO;
using System.Linq;
using GameLogic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The constructor resets the static scene and starts the game; Execute applies one command and
    /// then runs a frame, so Update and OnGUI see each command's effect.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Written to Time.deltaTime, so each Update advances the game a fixed tenth of a second.
        /// </summary>
        private const float FrameTime = 0.1f;

        public readonly Main Game;
        private readonly TextWriter Output;
        /// <summary>
        /// Set when the game calls Application.Quit; Main then stops reading and Execute returns
        /// false.
        /// </summary>
        private bool Quit;

        public Host(string streamingAssetsPath, TextWriter output)
        {
            Output = output;
            // Roots is static, so a second Host would otherwise find an earlier one's objects.
            GameObject.Roots.Clear();
            Application.streamingAssetsPath = streamingAssetsPath;
            Application.quitting += () => Quit = true;
            Game = new GameObject("Main").AddComponent<Main>();
            Time.deltaTime = FrameTime;
            Game.Start();
            Frame();
        }

        public static void Main(string[] args)
        {
            var host = new Host(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), Console.Out);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
                host.Execute(line);
        }

        private void Frame()
        {
            Game.Update();
            // Cleared first so Drawn holds only this frame's captions for show; a caption set by
            // gui is consumed in this OnGUI.
            GUILayout.Drawn.Clear();
            Game.OnGUI();
        }

        public bool Execute(string line)
        {
            // Three parts at most keep spaces in the text: "type Form/Name big red" gives path
            // Form/Name and text "big red".
            var words = line.Trim().Split(' ', 3);
            var path = words.Length > 1 ? words[1] : "";
            var rest = words.Length > 2 ? words[2] : "";
            switch (words[0])
            {
                case "show":
                    Show();
                    break;
                case "click":
                    Send<IPointerClickHandler>(path, handler => handler.OnPointerClick(new PointerEventData()));
                    break;
                case "hover":
                    Send<IPointerEnterHandler>(path, handler => handler.OnPointerEnter(new PointerEventData()));
                    break;
                case "leave":
                    Send<IPointerExitHandler>(path, handler => handler.OnPointerExit(new PointerEventData()));
                    break;
                case "drag":
                    // End-drag runs only if the object is shown; in between the mouse moves DX
                    // along x and one frame runs so Update sees it.
                    if (Send<IBeginDragHandler>(path, handler => handler.OnBeginDrag(new PointerEventData())))
                    {
                        Input.mousePosition += new Vector3(float.Parse(rest), 0, 0);
                        Frame();
                        Send<IEndDragHandler>(path, handler => handler.OnEndDrag(new PointerEventData()));
                    }
                    break;
                case "type":
                    Send<InputField>(path, field => field.text = rest);
                    break;
                case "gui":
                    // Everything after "gui " is the caption, so "gui New Game" presses the New
                    // Game button in the frame below.
                    GUILayout.Pressed = line.Trim().Substring(4);
                    break;
                case "wait":
                    // With the frame after the switch this makes N frames: wait 3 loops for i = 1
                    // and 2, then one more; wait 0 or 1 still runs one.
                    for (int i = 1; i < int.Parse(path); i++)
                        Frame();
                    break;
                case "":
                    return !Quit;
                default:
                    Output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            // Every command but a blank line, unknown ones included, ends with one frame.
            Frame();
            return !Quit;
        }

        /// <summary>
        /// Returns false only for a path not shown; each component of type T gets the action, and a
        /// shown object with none still returns true.
        /// </summary>
        private bool Send<T>(string path, Action<T> action)
        {
            var gameObject = FindShown(path);
            if (gameObject == null)
            {
                Output.WriteLine("not shown: " + path);
                return false;
            }
            foreach (var handler in gameObject.GetComponents<T>())
                action(handler);
            return true;
        }

        /// <summary>
        /// Takes the first child matching each name from a root and, unlike Transform.Find, creates
        /// nothing; a missing name or an inactive object on the path gives null.
        /// </summary>
        private static GameObject FindShown(string path)
        {
            var names = path.Split('/');
            var transform = GameObject.Roots.Select(root => root.transform).FirstOrDefault(root => root.name == names[0]);
            foreach (var name in names.Skip(1))
            {
                if (transform == null)
                    return null;
                transform = transform.Cast<Transform>().FirstOrDefault(child => child.name == name);
            }
            return transform != null && transform.gameObject.activeInHierarchy ? transform.gameObject : null;
        }

        private void Show()
        {
            foreach (var root in GameObject.Roots)
                Show(root.transform, root.name);
            Output.WriteLine("gui: " + string.Join(" | ", GUILayout.Drawn));
            Output.WriteLine("state: " + Game.StateMachine.CurrentStateName);
        }

        /// <summary>
        /// An inactive object hides its subtree; a line lists non-empty texts, sprites, input texts
        /// and [disabled], e.g. MainPanelGui/PlayButton "Play" [disabled].
        /// </summary>
        private void Show(Transform transform, string path)
        {
            var gameObject = transform.gameObject;
            if (!gameObject.activeSelf)
                return;

            var line = path;
            foreach (var text in gameObject.GetComponents<Text>().Where(text => text.text != ""))
                line += " \"" + text.text + "\"";
            foreach (var image in gameObject.GetComponents<Image>().Where(image => image.sprite != null))
                line += " sprite=" + image.sprite.name;
            foreach (var field in gameObject.GetComponents<InputField>())
                line += " input=\"" + field.text + "\"";
            if (gameObject.GetComponents<Button>().Any(button => !button.interactable))
                line += " [disabled]";
            Output.WriteLine(line);

            foreach (Transform child in transform)
                Show(child, path + "/" + child.name);
        }
    }
}
