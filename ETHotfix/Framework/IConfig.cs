using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// One config row, found by Id.
    /// </summary>
    public interface IConfig
    {
        int Id { get; set; }
    }

    /// <summary>
    /// Marks a category class; ConfigComponent loads those whose AppType includes ClientH.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigAttribute : Attribute
    {
        public AppType Type { get; }

        public ConfigAttribute(AppType type)
        {
            this.Type = type;
        }
    }
}
