using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Terroir.Example
{
    /// <summary>
    /// The running game as the player meets it: Start builds a fresh scene and lets it wake, Do
    /// carries out one command line (see Program for the commands) and returns what was printed.
    /// </summary>
    public sealed class Game
    {
        /// <summary>Seconds of a frame, unless a `step` command or the caller changes it.</summary>
        public const float DEFAULT_STEP = 0.02f;

        /// <summary>Unity's default mouse sensitivity: the "Mouse X"/"Mouse Y" axes give 0.1 per pixel.</summary>
        private const float MOUSE_AXIS_PER_PIXEL = 0.1f;

        public Scene Scene { get; private set; }

        /// <summary>Seconds of one frame.</summary>
        public float Step { get; set; } = DEFAULT_STEP;

        /// <summary>What the game printed while the scene was built and woke.</summary>
        public string StartOutput { get; private set; }

        /// <summary>Set by `quit`.</summary>
        public bool HasQuit { get; private set; }

        /// <summary>What went to standard error (exceptions the game threw) while the scene loaded or a command ran.</summary>
        public List<string> Errors { get; } = new List<string>();

        private GameObject hovered;

        private Game()
        {
        }

        /// <summary>
        /// Builds a fresh scene (after Engine.Reset) with its data folder (persistentDataPath) and,
        /// if given, a seed for Random; runs the load and two frames, so every Start has run and the
        /// main menu is ready for a new game. SceneManager.LoadScene builds the scene again the same way.
        /// </summary>
        public static Game Start(string dataPath = null, int? seed = null, float step = DEFAULT_STEP)
        {
            if (dataPath != null)
            {
                Environment.SetEnvironmentVariable("TERROIR_DATA_PATH", dataPath);
            }
            Engine.Reset();
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
            }
            Game game = new Game();
            game.Step = step;
            game.StartOutput = game.Capture(() =>
            {
                Engine.SceneBuilder = () => game.Scene = Scene.Build();
                Engine.SceneBuilder();
                Engine.Step(game.Step);
                Engine.Step(game.Step);
            });
            if (game.Scene == null)
            {
                throw new InvalidOperationException("The scene could not be built:\n" + game.StartOutput + string.Join("\n", game.Errors));
            }
            return game;
        }

        /// <summary>Runs one command line and returns what the game and the command printed.</summary>
        public string Do(string commandLine)
        {
            return Capture(() => Execute(commandLine));
        }

        /// <summary>An object by path ("A/B/C", each step a child name; "Name[i]"; "(q,r)" a tile) or by a name unique in the scene.</summary>
        public GameObject Find(string path)
        {
            return Paths.Find(Scene, path);
        }

        /// <summary>The scene's (not a prefab template's) first component of type T.</summary>
        public T Get<T>() where T : Component
        {
            foreach (T component in Resources.FindObjectsOfTypeAll<T>())
            {
                if (!Scene.IsTemplate(component.gameObject))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the action with standard output captured (and returned); what goes to standard error
        /// (the exceptions the engine reports, as Unity's console shows them) is passed on and kept
        /// in Errors.
        /// </summary>
        private string Capture(Action action)
        {
            TextWriter stdout = Console.Out;
            TextWriter stderr = Console.Error;
            StringWriter captured = new StringWriter();
            StringWriter capturedErrors = new StringWriter();
            Console.SetOut(captured);
            Console.SetError(capturedErrors);
            try
            {
                action();
            }
            catch (CommandException e)
            {
                captured.WriteLine("error: " + e.Message);
            }
            catch (Exception e)
            {
                Exception inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Errors.Add(inner.ToString());
                captured.WriteLine("exception: " + inner.GetType().Name + ": " + inner.Message);
                stderr.WriteLine(inner);
            }
            finally
            {
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
            string errors = capturedErrors.ToString();
            if (errors.Length > 0)
            {
                Errors.Add(errors);
                stderr.Write(errors);
            }
            return captured.ToString();
        }

        private void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            int space = line.IndexOf(' ');
            string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            string[] args = rest.Length == 0 ? new string[0] : rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            switch (command)
            {
                case "click":
                    Click(Need(rest, "click <object>"));
                    break;
                case "type":
                    Type(args, rest);
                    break;
                case "slide":
                    Slide(args);
                    break;
                case "toggle":
                    SetToggle(args);
                    break;
                case "hover":
                    Hover(rest);
                    break;
                case "key":
                    HoldKey(args);
                    break;
                case "mouse":
                    MoveMouse(args);
                    break;
                case "drag":
                    Drag(args);
                    break;
                case "wheel":
                    Wheel(args);
                    break;
                case "wait":
                    Engine.Run(Number(args, 0, "wait <seconds>"), Step);
                    break;
                case "step":
                    Step = Number(args, 0, "step <seconds>");
                    break;
                case "show":
                    Console.Out.Write(Describe.Show(Target(Need(rest, "show <object>"))));
                    break;
                case "ls":
                    Console.Out.Write(rest.Length == 0 ? Describe.Roots() : Describe.List(Target(rest)));
                    break;
                case "quit":
                    HasQuit = true;
                    break;
                default:
                    throw new CommandException("unknown command " + command);
            }
        }

        // ---- commands ----

        private void Click(string path)
        {
            GameObject go = ActiveTarget(path);
            if (go.GetComponent<Button>() != null)
            {
                Control<Button>(go, path, "a button").onClick.Invoke();
            }
            else if (go.GetComponent<Toggle>() != null)
            {
                Toggle toggle = Control<Toggle>(go, path, "a toggle");
                toggle.isOn = !toggle.isOn;
            }
            else
            {
                WorldClicks.Click(go);
            }
            Frame();
        }

        /// <summary>type &lt;input&gt; &lt;text&gt;: the text replaces the field's, then the edit ends (Enter).</summary>
        private void Type(string[] args, string rest)
        {
            if (args.Length == 0)
            {
                throw new CommandException("usage: type <input> <text>");
            }
            string path = args[0];
            string text = rest.Length > path.Length ? rest.Substring(path.Length).TrimStart() : string.Empty;
            InputField field = Control<InputField>(ActiveTarget(path), path, "an input field");
            field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
            Frame();
        }

        private void Slide(string[] args)
        {
            if (args.Length != 2)
            {
                throw new CommandException("usage: slide <slider> <value>");
            }
            Slider slider = Control<Slider>(ActiveTarget(args[0]), args[0], "a slider");
            slider.value = Number(args, 1, "slide <slider> <value>");
            Frame();
        }

        private void SetToggle(string[] args)
        {
            if (args.Length != 2 || (args[1] != "on" && args[1] != "off"))
            {
                throw new CommandException("usage: toggle <toggle> on|off");
            }
            Control<Toggle>(ActiveTarget(args[0]), args[0], "a toggle").isOn = args[1] == "on";
            Frame();
        }

        /// <summary>
        /// hover &lt;object&gt;: the pointer enters the object (its tooltip shows), leaving the one it
        /// was over; plain `hover` moves it off everything.
        /// </summary>
        private void Hover(string path)
        {
            if (hovered != null)
            {
                foreach (DynamicTooltip tooltip in hovered.GetComponents<DynamicTooltip>())
                {
                    tooltip.HideTooltip();
                }
                hovered = null;
            }
            if (path.Length > 0)
            {
                GameObject go = ActiveTarget(path);
                hovered = go;
                foreach (DynamicTooltip tooltip in go.GetComponents<DynamicTooltip>())
                {
                    tooltip.ShowTooltip(new BaseEventData(EventSystem.current));
                }
            }
            Frame();
        }

        private void HoldKey(string[] args)
        {
            if (args.Length != 2)
            {
                throw new CommandException("usage: key <KeyCode> <seconds>");
            }
            KeyCode key;
            if (!Enum.TryParse(args[0], true, out key))
            {
                throw new CommandException("unknown key " + args[0]);
            }
            Input.SetKey(key, true);
            Engine.Run(Number(args, 1, "key <KeyCode> <seconds>"), Step);
            Input.SetKey(key, false);
            Frame();
        }

        /// <summary>mouse &lt;x&gt; &lt;y&gt;: the pointer moves there in one frame (pixels from the bottom left).</summary>
        private void MoveMouse(string[] args)
        {
            if (args.Length != 2)
            {
                throw new CommandException("usage: mouse <x> <y>");
            }
            Vector3 from = Input.mousePosition;
            Vector3 to = new Vector3(Number(args, 0, "mouse <x> <y>"), Number(args, 1, "mouse <x> <y>"), 0f);
            Input.SetMousePosition(to);
            MouseAxes(to.x - from.x, to.y - from.y);
            Frame();
            MouseAxes(0f, 0f);
        }

        /// <summary>drag &lt;button&gt; &lt;dx&gt; &lt;dy&gt; &lt;seconds&gt;: holds a mouse button while the pointer moves by dx, dy.</summary>
        private void Drag(string[] args)
        {
            const string usage = "drag <button> <dx> <dy> <seconds>";
            if (args.Length != 4)
            {
                throw new CommandException("usage: " + usage);
            }
            int button = (int)Number(args, 0, usage);
            float dx = Number(args, 1, usage);
            float dy = Number(args, 2, usage);
            int frames = Math.Max(1, (int)Math.Round(Number(args, 3, usage) / Step));
            Input.SetMouseButton(button, true);
            for (int i = 0; i < frames; i++)
            {
                Vector3 p = Input.mousePosition;
                Input.SetMousePosition(new Vector3(p.x + dx / frames, p.y + dy / frames, 0f));
                MouseAxes(dx / frames, dy / frames);
                Engine.Step(Step);
            }
            MouseAxes(0f, 0f);
            Input.SetMouseButton(button, false);
            Frame();
        }

        /// <summary>wheel &lt;delta&gt;: one frame of scrolling (positive zooms in).</summary>
        private void Wheel(string[] args)
        {
            Input.SetAxis("Mouse ScrollWheel", Number(args, 0, "wheel <delta>"));
            Frame();
            Input.SetAxis("Mouse ScrollWheel", 0f);
        }

        // ---- helpers ----

        /// <summary>
        /// One frame, in which the input just given is handled. A scene loaded again in it gets the
        /// two frames of the start, so every Start has run.
        /// </summary>
        private void Frame()
        {
            Scene before = Scene;
            Engine.Step(Step);
            if (Scene != before)
            {
                Engine.Step(Step);
                Engine.Step(Step);
            }
        }

        /// <summary>The object's control of type T, if it takes input; it becomes the selected object, as a pressed control does.</summary>
        private static T Control<T>(GameObject go, string path, string kind) where T : Selectable
        {
            T control = go.GetComponent<T>();
            if (control == null)
            {
                throw new CommandException(path + " is not " + kind);
            }
            if (!control.IsInteractable())
            {
                throw new CommandException(path + " is not interactable");
            }
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(go);
            }
            return control;
        }

        /// <summary>The "Mouse X" and "Mouse Y" axes for a move of dx, dy pixels in a frame.</summary>
        private static void MouseAxes(float dx, float dy)
        {
            Input.SetAxis("Mouse X", dx * MOUSE_AXIS_PER_PIXEL);
            Input.SetAxis("Mouse Y", dy * MOUSE_AXIS_PER_PIXEL);
        }

        private GameObject Target(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                throw new CommandException("no object " + path);
            }
            return go;
        }

        /// <summary>An object the pointer can reach: active, and not behind the main menu.</summary>
        private GameObject ActiveTarget(string path)
        {
            GameObject go = Target(path);
            if (!go.activeInHierarchy)
            {
                throw new CommandException(path + " is not active");
            }
            if (Scene.IsBehindMainMenu(go))
            {
                throw new CommandException("the main menu is in front of " + path);
            }
            return go;
        }

        private static string Need(string rest, string usage)
        {
            if (rest.Length == 0)
            {
                throw new CommandException("usage: " + usage);
            }
            return rest;
        }

        private static float Number(string[] args, int index, string usage)
        {
            float value;
            if (args.Length <= index || !float.TryParse(args[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new CommandException("usage: " + usage);
            }
            return value;
        }
    }

    /// <summary>A command the player gave that cannot be carried out (a wrong path, a disabled button).</summary>
    public sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
