/*
 * Provides Android-side helpers: a holder for a touch position, zip packing and unpacking through
 * FileTools storage using SharpZipLib, and a wrapper around the Flurry analytics SDK. packFolders
 * and packFile each create an archive file, add entries at compression level 3, then close the zip
 * stream, which also closes the archive file. extractFile reads an archive and writes each file
 * entry back to storage under its own name, skipping directories and any entry that
 * IsRelativeEntryPath rejects. Flurry must have init called before Activated; Activated starts a
 * session and then logs an event through LogAnalyticEvent.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ProjectOne;
using RPG;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace ProjectOne
{
    class FakeTouch
    {
        public Vector2 Position;
        public FakeTouch(Vector2 position) { Position = position; }
    }
}

namespace SkydriveSupport
{
    static class ZipTools
    {
        /// <summary>
        /// A folder that does not exist is skipped without error, so an empty or all-missing list
        /// still produces a valid, empty archive.
        /// </summary>
        public static void packFolders(string filename, List<string> folder_names)
        {

            var archiveStream = FileTools.CreateFile(filename);

            var zipStream = new ZipOutputStream(archiveStream);
            zipStream.SetLevel(3); //0-9, 9 being the highest level of compression

            CompressFolders(folder_names, zipStream);

            zipStream.IsStreamOwner = true;  // Makes the Close also Close the underlying stream
            zipStream.Close();

        }

        public static void packFile(string zip_filename, string file_name)
        {

            var archiveStream = FileTools.CreateFile(zip_filename);

            var zipStream = new ZipOutputStream(archiveStream);
            zipStream.SetLevel(3); //0-9, 9 being the highest level of compression

            // Only the bare file name is stored, so "saves/slot1.dat" becomes the single entry
            // "slot1.dat" with no folder.
            string fileName = ZipEntry.CleanName(Path.GetFileName(file_name));
            ZipEntry entry = new ZipEntry(fileName);
            entry.DateTime = FileTools.GetLastWriteTime(file_name).LocalDateTime;
            zipStream.UseZip64 = UseZip64.Off;
            zipStream.PutNextEntry(entry);

            // The using block disposes only the source file after copying; zipStream stays open
            // for CloseEntry and Close.
            using (Stream fs = FileTools.OpenStreamRead(file_name))
            {
                fs.CopyTo(zipStream);
            }
            zipStream.CloseEntry();

            zipStream.IsStreamOwner = true;  // Makes the Close also Close the underlying stream
            zipStream.Close();

        }

        private static void CompressFolders(List<string> folder_names, ZipOutputStream zipStream)
        {
            foreach (string folder in folder_names)
            {
                if (FileTools.DirectoryExists(folder))
                {
                    List<string> files = FileTools.GetFiles(folder, "*.*");

                    foreach (string file in files)
                    {
                        // CleanName turns the backslash into '/', so folder "saves" and file
                        // "a.dat" give "saves/a.dat". That same cleaned path is then passed to
                        // FileTools for the timestamp and the read.
                        string fileName = ZipEntry.CleanName(folder + "\\" + file);
                        ZipEntry entry = new ZipEntry(fileName);
                        entry.DateTime = FileTools.GetLastWriteTime(fileName).LocalDateTime;
                        zipStream.UseZip64 = UseZip64.Off;
                        zipStream.PutNextEntry(entry);

                        using (Stream fs = FileTools.OpenStreamRead(fileName))
                        {
                            fs.CopyTo(zipStream);
                        }
                        zipStream.CloseEntry();
                    }
                }
            }
        }

        /// <summary>
        /// The catch sits outside the loop, so the first failing entry stops extraction of every
        /// later entry. Files already written stay in place, and the error is only printed to the
        /// console.
        /// </summary>
        public static void extractFile(string archiveFilenameIn)
        {
            ZipFile zf = null;
            Stream fs = null;
            try
            {
                fs = FileTools.OpenStreamRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                foreach (ZipEntry zipEntry in zf)
                {
                    if (zipEntry.IsFile == false)
                    {
                        continue;			// Ignore directories
                    }
                    String entryFileName = zipEntry.Name;
                    if (!IsRelativeEntryPath(entryFileName))
                    {
                        continue;			// Ignore entries that point outside the storage root
                    }

                    Stream zipStream = zf.GetInputStream(zipEntry);

                    string directoryName = Path.GetDirectoryName(entryFileName);
                    // An entry at the top level, such as "a.dat", has an empty directory name, so
                    // no directory is created for it.
                    if (directoryName.Length > 0 && !FileTools.DirectoryExists(directoryName))
                        FileTools.CreateDirectory(directoryName);

                    using (Stream streamWriter = FileTools.CreateFile(entryFileName))
                    {
                        zipStream.CopyTo(streamWriter);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            finally
            {
                // If the ZipFile constructor threw, zf is still null, and the opened file stream
                // has to be closed directly instead.
                if (zf != null)
                {
                    // Setting this before Close makes Close also shut fs.
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
                else
                    fs?.Close();
            }
        }

        /// <summary>
        /// Splitting on both '/' and '\\' catches ".." segments in either separator style.
        /// "saves/../x" is rejected, but "a..b/c" passes because no segment is exactly "..".
        /// </summary>
        private static bool IsRelativeEntryPath(string name)
        {
            if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name))
                return false;
            foreach (string part in name.Split('/', '\\'))
            {
                if (part == "..")
                    return false;
            }
            return true;
        }

    }
}



namespace RPG
{
    public class Flurry
    {
        static string appkey = "null";
        static string gameVersion = "null";
        const int seconds_between_session_timeout = 30;
        const string platform = "ANDROID";
        /// <summary>
        /// Set only by init; it makes repeat init calls no-ops and makes StartSession throw if init
        /// has not run.
        /// </summary>
        static bool initialized = false;

        public static bool isSupported { get { return true; } }

        //free = true if the user doesn't have the paid version
        public static void init(string version, bool free, AndroidGameActivity p_activity)
        {
            // A later call cannot change the key or version chosen by the first call.
            if (initialized) return;

            if (!free)
                appkey = "YOUR_FLURRY_PAID_APP_KEY";
            else
                appkey = "YOUR_FLURRY_FREE_APP_KEY";

            FlurrySDK_AndroidLibary.Api.init(p_activity);
            gameVersion = version;
            initialized = true;
        }

        public static void Activated()
        {
            // StartSession runs before the event is logged, so "Activated" is recorded inside the
            // new session.
            StartSession(appkey);
            Log("Activated");
        }

        public static void Deactivated()
        {
            // Only an event is logged here; no session-ending call is made.
            Log("Deactivated");
        }

        static void StartSession(string appkey)
        {
            if (!initialized)
                throw new Exception("Not initialized");

            FlurrySDK_AndroidLibary.Api.StartSession(appkey);
            // The user id and version are set after StartSession on every activation, using
            // whatever values Preferences and init hold at that moment.
            FlurrySDK_AndroidLibary.Api.SetUserId(Preferences.user_id);
            FlurrySDK_AndroidLibary.Api.SetVersion(gameVersion);
        }

        internal static void Log(string name)
        {
            LogAnalyticEvent(name);
        }

        /// <summary>
        /// Each key/value pair becomes one SDK parameter, in the order given. With no pairs, an
        /// empty list is sent. Unlike StartSession, this method does not check whether init has
        /// run.
        /// </summary>
        public static void LogAnalyticEvent(string eventName,	//Flurry Analytic
            params KeyValuePair<string, string>[] eventParams)
        {
            List<FlurrySDK_AndroidLibary.Models.Parameter> parameters = new List<FlurrySDK_AndroidLibary.Models.Parameter>();
            foreach (KeyValuePair<string, string> keyValue in eventParams)
            {
                parameters.Add(new FlurrySDK_AndroidLibary.Models.Parameter(keyValue.Key, keyValue.Value));
            }
            FlurrySDK_AndroidLibary.Api.LogEvent(eventName, parameters);
        }

    }
}
