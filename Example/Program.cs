/*
 * Main attaches the Init component and then loops. Each pass runs one frame and at most one queued
 * command, until the engine loop reports it has quit. A reader thread feeds console lines into a
 * blocking queue, so the main loop never waits on input. Run splits a command into verb, object
 * path and optional value. It resolves the path with Find and acts on the UI component there; Show
 * prints the object tree. Game code and commands all run on the main thread.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Host example: starts the game in the stand-in engine, runs frames at about 60 per second and
    /// plays the player from typed commands (tap, input, slide, wait, show, quit, setcdk, setvipcdk), one a line;
    /// setcdk and setvipcdk run the admin code generators against the game server.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// About 16.67 ms. Frame paces against it, and wait converts seconds into frame counts with
        /// it.
        /// </summary>
        private const float FrameTime = 1f / 60f;

        /// <summary>
        /// Filled by the reader thread and taken by the main loop, one command per frame.
        /// </summary>
        private static readonly BlockingCollection<string> commands = new BlockingCollection<string>();
        /// <summary>
        /// Frame compares its elapsed time with the frame count to decide how long to sleep.
        /// </summary>
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        /// <summary>
        /// Counts every frame, including those run inside wait, so all frames share one pacing
        /// timeline.
        /// </summary>
        private static long frames;

        public static void Main(string[] args)
        {
            new GameObject("Init").AddComponent<ETModel.Init>();

            // Commands are read on a background thread; the end of input quits.
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    commands.Add(line);
                }
                // Queues a quit after the last line, so piped input ends the program once it has
                // been played.
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            while (!EngineLoop.HasQuit)
            {
                Frame();
                // TryTake does not block; with nothing queued the loop simply runs the next frame.
                if (commands.TryTake(out string command))
                {
                    Run(command.Trim());
                }
            }
        }

        /// <summary>
        /// Runs one frame and sleeps until its slot in the 60-per-second timeline.
        /// </summary>
        private static void Frame()
        {
            try
            {
                // An exception from a frame is printed and the loop goes on.
                EngineLoop.RunFrame(FrameTime);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e);
            }
            frames++;
            // Target end time of this frame minus real elapsed time. For example, frame 120
            // targets 2000 ms; at 1990 ms elapsed it sleeps 10 ms. When behind schedule, nothing
            // sleeps and frames run back to back to catch up.
            long ahead = (long)(frames * FrameTime * 1000) - clock.ElapsedMilliseconds;
            if (ahead > 0)
            {
                Thread.Sleep((int)ahead);
            }
        }

        private static void Run(string command)
        {
            // Blank lines and lines starting with # are skipped without echo, so command scripts
            // can carry comments.
            if (command.Length == 0 || command.StartsWith("#"))
            {
                return;
            }
            Console.WriteLine("> " + command);
            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space);
            string rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            // tap and show take the rest of the line as the path, slide ends with the value, input's
            // path is one word and the text follows.
            string path = rest, value = null;
            // "slide Canvas/Volume 0.5" cuts at the last space: path "Canvas/Volume", value "0.5".
            // "input Canvas/Name hello world" cuts at the first: path "Canvas/Name", value "hello
            // world". With no space, the whole rest is the path and value stays null.
            int cut = verb == "slide" ? rest.LastIndexOf(' ') : verb == "input" ? rest.IndexOf(' ') : -1;
            if (cut >= 0)
            {
                path = rest.Substring(0, cut).Trim();
                value = rest.Substring(cut + 1);
            }
            try
            {
                if (verb == "wait")
                {
                    // Defaults to one second; "wait 0.5" runs 30 frames. Commands typed meanwhile
                    // stay queued until the wait ends.
                    float seconds = rest.Length == 0 ? 1f : float.Parse(rest, CultureInfo.InvariantCulture);
                    // Stops early if the game quits during the wait.
                    for (int i = 0; i < (int)Math.Round(seconds / FrameTime) && !EngineLoop.HasQuit; i++)
                    {
                        Frame();
                    }
                    return;
                }
                if (verb == "quit")
                {
                    Application.Quit();
                    // This extra frame runs before control returns to the main loop, which then
                    // checks HasQuit.
                    EngineLoop.RunFrame(FrameTime);
                    return;
                }
                if (verb == "setcdk")
                {
                    // Started without being awaited; frames keep running while it proceeds.
                    ETHotfix.LoginHelper.SetCdk().Coroutine();
                    return;
                }
                if (verb == "setvipcdk")
                {
                    ETHotfix.LoginHelper.SetVipCdk().Coroutine();
                    return;
                }
                if (verb == "show" && path.Length == 0)
                {
                    foreach (GameObject root in EngineLoop.GetRootObjects())
                    {
                        if (root != null && root.activeSelf)
                        {
                            Show(root, root.name);
                        }
                    }
                    return;
                }
                // Only these four verbs act on an object, so anything else is rejected before the
                // path lookup.
                if (verb != "show" && verb != "tap" && verb != "input" && verb != "slide")
                {
                    Console.WriteLine("unknown command " + verb + " (tap, input, slide, wait, show, quit, setcdk, setvipcdk)");
                    return;
                }
                GameObject go = Find(path);
                if (go == null)
                {
                    Console.WriteLine("no object " + path);
                }
                else if (!go.activeInHierarchy)
                {
                    // Inactive objects are refused for every verb, show included.
                    Console.WriteLine(path + " is not active");
                }
                else if (verb == "show")
                {
                    Show(go, path);
                }
                else if (verb == "tap")
                {
                    Button button = go.GetComponent<Button>();
                    // A button that is not interactable is reported rather than clicked.
                    if (button == null || !button.interactable)
                    {
                        Console.WriteLine(path + (button == null ? " has no Button" : " is not interactable"));
                        return;
                    }
                    // Runs the click listeners synchronously, inside this command.
                    button.onClick.Invoke();
                }
                else if (verb == "input")
                {
                    InputField field = go.GetComponent<InputField>();
                    if (field == null)
                    {
                        Console.WriteLine(path + " has no InputField");
                        return;
                    }
                    // "input Canvas/Name" with no text clears the field.
                    field.text = value ?? "";
                }
                else
                {
                    Slider slider = go.GetComponent<Slider>();
                    if (slider == null)
                    {
                        Console.WriteLine(path + " has no Slider");
                        return;
                    }
                    // Parsed in invariant culture, so "0.5" works under any locale. A missing
                    // value sets 0; a bad number throws and is printed by the catch below.
                    slider.value = float.Parse(value ?? "0", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                // Errors in parsing or UI calls are printed, and the main loop carries on with the
                // next command.
                Console.WriteLine("Error: " + e);
            }
        }

        /// <summary>
        /// The first segment names a root object (the first active one of that name), the rest is a
        /// Transform.Find path below it.
        /// </summary>
        private static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            // Null entries in the root list are skipped.
            GameObject root = EngineLoop.GetRootObjects().Find(r => r != null && r.name == rootName && r.activeSelf);
            if (root == null || slash < 0)
            {
                return root;
            }
            // For "Canvas/Panel/Ok", the root Canvas is found first, then "Panel/Ok" below it. A
            // missing child gives null.
            Transform child = root.transform.Find(path.Substring(slash + 1));
            return child == null ? null : child.gameObject;
        }

        /// <summary>
        /// Prints an active object and its active descendants, one a line, with their UI state.
        /// </summary>
        private static void Show(GameObject go, string path)
        {
            StringBuilder line = new StringBuilder(path);
            // Every UI component present adds one field. An object with both Text and Button
            // prints e.g. path text="Ok" [button].
            if (go.GetComponent<Text>() is Text text)
            {
                line.Append(" text=\"").Append(Escape(text.text)).Append('"');
            }
            if (go.GetComponent<Button>() is Button button)
            {
                line.Append(button.interactable ? " [button]" : " [button disabled]");
            }
            if (go.GetComponent<Slider>() is Slider slider)
            {
                line.Append(" slider=").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            if (go.GetComponent<InputField>() is InputField field)
            {
                line.Append(" input=\"").Append(Escape(field.text)).Append('"');
            }
            Console.WriteLine(line);
            Transform transform = go.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                // activeSelf is enough here, since the caller only recurses from active objects;
                // an inactive child hides its whole subtree.
                if (child.activeSelf)
                {
                    Show(child, path + "/" + child.name);
                }
            }
        }

        private static string Escape(string s)
        {
            // Backslashes are escaped first so the backslashes added for quotes and newlines are
            // not doubled; say "hi" prints as say \"hi\", and null prints as empty.
            return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n");
        }
    }
}
