using System;

namespace ETModel
{
    /// <summary>
    /// Marks a system class (awake, update) for the hotfix EventSystem to register.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ObjectSystemAttribute : Attribute
    {
    }
}
