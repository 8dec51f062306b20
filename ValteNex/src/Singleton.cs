/*
 * Creates one T per type through its non-public parameterless constructor, using reflection.
 */
using System.Reflection;

namespace ValteNex {
    public static class Singleton<T> where T : class {
        public static readonly T Instance = typeof(T).InvokeMember(typeof(T).Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, null, null) as T;
    }
}
