// Stand-in for Mono.Android's Android.Runtime resource hooks: the host fills generated resource ids at
// start-up; here the ids stay as the generated code gives them.
using System;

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
