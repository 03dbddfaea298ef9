// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: no Java here, calls do nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        /// <summary>
        /// A new AndroidJavaObject when T is one, else default(T).
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>();
        }

        internal static T Result<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>();
        }
    }
}
