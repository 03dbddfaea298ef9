// The namespaces of every test file, here once.
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using ETHotfix;
global using UnityEngine;
global using UnityEngine.UI;
global using Xunit;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading;

// The engine stand-in and both Game classes are global static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game in the stand-in engine on its own save folder and plays Unity's role for a
    /// test: frames, lookups by hierarchy path, taps, captured log lines and quitting.
    /// </summary>
    public sealed class GameHost : IDisposable
    {
        public const float Dt = 1 / 60f;

        private readonly TextWriter oldOut;
        private readonly SynchronizationContext oldContext;
        private readonly StringWriter log = new StringWriter();
        private bool ownsData;

        public string DataPath { get; }

        /// <param name="dataPath">an existing save folder to reuse, or null for a fresh one</param>
        /// <param name="game">false gives an empty engine without ETModel.Init</param>
        public GameHost(string dataPath = null, bool game = true)
        {
            this.ownsData = dataPath == null;
            this.DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.DataPath);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", this.DataPath);

            // xunit's context waits for every async void to finish; the game's loops never do.
            this.oldContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            this.oldOut = Console.Out;
            Console.SetOut(new TeeWriter(this.log, this.oldOut));

            EngineLoop.Reset();
            if (game)
            {
                new GameObject("Init").AddComponent<ETModel.Init>();
            }
        }

        /// <summary>Everything logged since the host started.</summary>
        public string Log
        {
            get
            {
                lock (this.log)
                {
                    return this.log.ToString();
                }
            }
        }

        public string[] Lines => this.Log.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();

        public void Frames(int n, float dt = Dt)
        {
            for (int i = 0; i < n; i++)
            {
                EngineLoop.RunFrame(dt);
            }
        }

        /// <summary>Runs frames at 60 fps for the given game time.</summary>
        public void Seconds(double s)
        {
            this.Frames((int)Math.Ceiling(s * 60));
        }

        /// <summary>A root object by name, then Transform.Find for the rest of the path; null if absent.</summary>
        public GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            GameObject root = EngineLoop.GetRootObjects().FirstOrDefault(g => g != null && g.name == rootName);
            if (root == null || slash < 0)
            {
                return root;
            }
            Transform t = root.transform.Find(path.Substring(slash + 1));
            return t == null ? null : t.gameObject;
        }

        /// <summary>Clicks the Button at path, as a player could: it must be active and interactable.</summary>
        public void Tap(string path)
        {
            GameObject go = this.Find(path);
            Assert.True(go != null, "no object " + path);
            Button button = go.GetComponent<Button>();
            Assert.True(button != null, "no Button on " + path);
            Assert.True(go.activeInHierarchy, path + " is not active");
            Assert.True(button.interactable, path + " is not interactable");
            button.onClick.Invoke();
        }

        public string Text(string path)
        {
            GameObject go = this.Find(path);
            Assert.True(go != null, "no object " + path);
            return go.GetComponent<Text>().text;
        }

        /// <summary>No error but the start-up line about the mono/ILRuntime mode.</summary>
        public void NoErrors()
        {
            Assert.DoesNotContain(this.Lines, l => l.StartsWith("Error: ") && !l.Contains("ILRuntime"));
        }

        /// <summary>The text of the UIShow notice item (1 to 5) while it is shown, else null.</summary>
        public string Notice(int item)
        {
            return this.Find("UIShow(Clone)/item" + item).activeSelf ? this.Text("UIShow(Clone)/item" + item + "/showText") : null;
        }

        /// <summary>The five UIShow notice items, top down: the text of each one shown, null for each hidden.</summary>
        public string[] NoticeItems()
        {
            return Enumerable.Range(1, 5).Select(this.Notice).ToArray();
        }

        /// <summary>The notices on screen now, top down.</summary>
        public string[] ShownNotices()
        {
            return this.NoticeItems().Where(text => text != null).ToArray();
        }

        /// <summary>The notices (ShowDig) on screen after the queue has had time to show them.</summary>
        public string[] SettledNotices()
        {
            this.Seconds(0.6);
            return this.ShownNotices();
        }

        /// <summary>
        /// Runs frames, with short real sleeps for the sockets, until done (at most 5 s) and the notice strip is
        /// empty again; returns each notice that appeared meanwhile, in order.
        /// </summary>
        public string[] Notices(Func<bool> done)
        {
            List<string> notices = new List<string>();
            string[] last = new string[5];
            Stopwatch clock = Stopwatch.StartNew();
            int quiet = 0;
            bool finished = false;
            while (quiet < 40 && clock.Elapsed.TotalSeconds < 5)
            {
                finished = finished || done();
                this.Frames(1);
                string[] now = this.NoticeItems();
                for (int i = 0; i < 5; i++)
                {
                    if (now[i] != null && now[i] != last[i])
                    {
                        notices.Add(now[i]);
                    }
                }
                last = now;
                quiet = finished && last.All(t => t == null) ? quiet + 1 : 0;
                if (!finished)
                {
                    Thread.Sleep(2);
                }
            }
            Assert.True(finished, "time-out");
            return notices.ToArray();
        }

        /// <summary>Requests quit and runs the frame that delivers OnApplicationQuit.</summary>
        public void Quit()
        {
            Application.Quit();
            EngineLoop.RunFrame(Dt);
        }

        /// <summary>Quits this run and starts the game again on the same saves; the new host owns them.</summary>
        public GameHost Restart()
        {
            this.ownsData = false;
            this.Dispose();
            GameHost next = new GameHost(this.DataPath);
            next.ownsData = true;
            return next;
        }

        private string PrefsFile => Path.Combine(this.DataPath, "PlayerPrefs.json");

        /// <summary>The saved PlayerPrefs as written on disk (empty when nothing was saved).</summary>
        public Dictionary<string, string> ReadPrefs()
        {
            if (!File.Exists(this.PrefsFile))
            {
                return new Dictionary<string, string>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(this.PrefsFile));
        }

        /// <summary>Prepares a save before the game starts (the stand-in reads the file on first use).</summary>
        public void WritePref(string key, string value)
        {
            Dictionary<string, string> prefs = this.ReadPrefs();
            prefs[key] = value;
            File.WriteAllText(this.PrefsFile, JsonSerializer.Serialize(prefs));
        }

        public void Dispose()
        {
            try
            {
                if (!EngineLoop.HasQuit)
                {
                    this.Quit();
                }
            }
            finally
            {
                Console.SetOut(this.oldOut);
                SynchronizationContext.SetSynchronizationContext(this.oldContext);
                if (this.ownsData && Directory.Exists(this.DataPath))
                {
                    Directory.Delete(this.DataPath, true);
                }
            }
        }

        /// <summary>Keeps a copy of every write and passes it on.</summary>
        private sealed class TeeWriter : TextWriter
        {
            private readonly TextWriter a;
            private readonly TextWriter b;

            public TeeWriter(TextWriter a, TextWriter b)
            {
                this.a = a;
                this.b = b;
            }

            public override Encoding Encoding => Encoding.UTF8;

            public override void Write(char value)
            {
                lock (this.a)
                {
                    this.a.Write(value);
                    this.b.Write(value);
                }
            }

            public override void Write(string value)
            {
                lock (this.a)
                {
                    this.a.Write(value);
                    this.b.Write(value);
                }
            }
        }
    }
}
