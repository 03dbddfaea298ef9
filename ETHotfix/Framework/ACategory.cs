using System;
using System.Collections.Generic;
using System.Text.Json;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// What ConfigComponent needs from a category, whatever its row type.
    /// </summary>
    internal interface ICategory
    {
        Type ConfigType { get; }

        void Load(string text);

        IConfig Get(int id);

        IConfig[] GetAll();
    }

    /// <summary>
    /// The rows of one table, by Id and in file order.
    /// </summary>
    public abstract class ACategory<T> : ICategory where T : IConfig
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        private readonly Dictionary<int, IConfig> dict = new Dictionary<int, IConfig>();
        private IConfig[] all = new IConfig[0];

        Type ICategory.ConfigType
        {
            get
            {
                return typeof(T);
            }
        }

        /// <summary>
        /// One JSON object per non-empty line. A line that does not parse, or repeats an Id, is
        /// logged and skipped.
        /// </summary>
        void ICategory.Load(string text)
        {
            this.dict.Clear();
            List<IConfig> list = new List<IConfig>();
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim().Trim('\uFEFF');
                if (line.Length == 0)
                {
                    continue;
                }
                try
                {
                    T row = JsonSerializer.Deserialize<T>(line, options);
                    if (this.dict.ContainsKey(row.Id))
                    {
                        Log.Error($"config {typeof(T).Name} line {i + 1}: repeated Id {row.Id}");
                        continue;
                    }
                    this.dict.Add(row.Id, row);
                    list.Add(row);
                }
                catch (Exception e)
                {
                    Log.Error($"config {typeof(T).Name} line {i + 1}: {e.Message}");
                }
            }
            this.all = list.ToArray();
        }

        IConfig ICategory.Get(int id)
        {
            this.dict.TryGetValue(id, out IConfig row);
            return row;
        }

        IConfig[] ICategory.GetAll()
        {
            return this.all;
        }
    }
}
