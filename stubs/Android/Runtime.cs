// Stand-in for Mono.Android's Android.Runtime resource hooks: the host fills generated resource ids at
// start-up; here the ids stay as the generated code gives them. Also the JNI calls (JNIEnv, JValue,
// Java.Lang.String): no Java runs; handles are given out by name and each static call is kept with its
// arguments, while a call on an unset handle throws.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public string FullName { get; }
        public bool IsApplication { get; set; }

        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }
    }

    public static class ResourceIdManager
    {
        public static int UpdateCount { get; private set; }

        public static void UpdateIdValues()
        {
            UpdateCount++;
        }
    }
}

namespace Android.Runtime
{
    public struct JValue
    {
        public readonly object Value;

        public JValue(object value) { Value = value; }
    }

    public static class JNIEnv
    {
        /// <summary>The static calls made, as "class.method" with their arguments.</summary>
        public static readonly List<(string Method, object[] Args)> Calls = new List<(string, object[])>();
        static readonly List<string> handles = new List<string> { null };

        static IntPtr Handle(string name)
        {
            handles.Add(name);
            return (IntPtr)(handles.Count - 1);
        }

        public static IntPtr FindClass(string classname) { return Handle(classname); }

        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string signature)
        {
            return Handle(handles[(int)jclass] + "." + name);
        }

        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            if (jclass == IntPtr.Zero || jmethod == IntPtr.Zero)
                throw new ArgumentException("No class or method handle");
            Calls.Add((handles[(int)jmethod], parms.Select(p => p.Value).ToArray()));
        }
    }
}

namespace Java.Lang
{
    public class String
    {
        readonly string value;

        public String(string value) { this.value = value; }

        public override string ToString() { return value; }
    }
}
