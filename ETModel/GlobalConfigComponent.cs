using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// Start-up settings, read from StreamingAssets/GlobalProto.txt.
    /// </summary>
    public class GlobalProto
    {
        /// <summary>
        /// Server address, "host:port".
        /// </summary>
        public string Address { get; set; }
    }

    /// <summary>
    /// Holds the GlobalProto; a missing or broken file is logged and leaves an empty one.
    /// </summary>
    public sealed class GlobalConfigComponent : Component, IAwake
    {
        public static GlobalConfigComponent Instance { get; private set; }

        public GlobalProto GlobalProto { get; private set; }

        void IAwake.Awake()
        {
            Instance = this;
            string path = Path.Combine(Application.streamingAssetsPath, "GlobalProto.txt");
            try
            {
                this.GlobalProto = JsonSerializer.Deserialize<GlobalProto>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Log.Error($"cannot read {path}: {e.Message}");
            }
            this.GlobalProto = this.GlobalProto ?? new GlobalProto();
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
