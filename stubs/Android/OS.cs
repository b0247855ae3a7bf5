// Stand-in for Mono.Android's Android.OS.Environment and Java.IO.File: external storage is a folder of
// this machine, $EXTERNAL_STORAGE as on a device, else "sdcard" under the user's local data folder.
using System.IO;

namespace Java.IO
{
    public class File
    {
        public string AbsolutePath { get; }

        public File(string path)
        {
            AbsolutePath = Path.GetFullPath(path);
        }
    }
}

namespace Android.OS
{
    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string root = System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "sdcard");
                return new Java.IO.File(root);
            }
        }
    }
}
