/*
 * Supplies the platform side of file access, archiving, folder locations and coroutine stepping.
 * One FileManager keeps everything in the application's isolated store, and the other maps
 * relative names onto a base folder on disk through getWinPath. The SharpZipLib archive manager
 * never opens files itself: it reads and writes through the FileManager it was given, so archives
 * go wherever that manager puts them, and extraction reports its progress through
 * longOperationState. SystemPaths builds folders under Android external storage, and
 * CoroutineManager advances registered enumerators once per Update, with Pause timing itself on
 * Common.Time.systemClock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Threading;

/// <summary>
/// Stores files in the per-user, per-application isolated store opened by the constructor, so every
/// name is relative to that store's root.
/// </summary>
public class FileManager_IsolatedStorage : FileManager
{
    public IsolatedStorageFile storage_isolated = null;

    public FileManager_IsolatedStorage()
    {
        saveMethod = SaveMethod.ISOLATEDSTORAGE;
        storage_isolated = GetIsolatedStore();
    }

    public static IsolatedStorageFile GetIsolatedStore()
    {
        return IsolatedStorageFile.GetUserStoreForApplication();
    }

    public override Stream OpenStreamRead(string name)
    {
        return new IsolatedStorageFileStream(name, FileMode.Open, FileAccess.Read, FileShare.None, storage_isolated);
    }

    public override Stream OpenStreamWrite(string name, FileMode mode)
    {
        // Creates the parent folder first, so writing a nested name such as "saves/slot1.dat"
        // works when "saves" does not exist yet.
        if (!storage_isolated.DirectoryExists(Path.GetDirectoryName(name)))
        {
            storage_isolated.CreateDirectory(Path.GetDirectoryName(name));
        }

        return new IsolatedStorageFileStream(name, mode, FileAccess.Write, FileShare.None, storage_isolated);
    }

    public override string[] GetDirs(string name)
    {
        return storage_isolated.GetDirectoryNames(name);
    }


    public override void writeAllText(string name, System.Text.StringBuilder sb)
    {
        // Forward slashes become backslashes before CreateFile, which creates any missing parent
        // folder.
        name = name.Replace('/', '\\');
        using (System.IO.Stream stream = this.CreateFile(name))
        {
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream))
            {
                writer.Write(sb);
            }
        }
    }

    public override string[] GetSubfolders(string name, bool recursive)
    {
        // The store gives the bare names of name's direct subfolders, relative to name.
        return storage_isolated.GetDirectoryNames(Path.Combine(name, "*"));
    }

    public override string[] GetFiles(string path, string pattern)
    {
        string[] dir = storage_isolated.GetFileNames();
        // An empty path or "." means the store root, where the pattern is searched directly.
        if (path == "" || path == ".")
            dir = storage_isolated.GetFileNames(pattern);
        else
        {
            if (storage_isolated.DirectoryExists(path))
            {
                // The folder is checked before a leading "./" is removed; e.g. "./saves" with
                // "*.dat" then searches "saves" for "*.dat".
                if (path.StartsWith("./"))
                    path = path.Substring(2);
                dir = storage_isolated.GetFileNames(Path.Combine(path, pattern));
            }
            else
                dir = new string[0];
        }

        return dir;
    }

    public override string getWinPath(string path)
    {
        return path;
    }

    public override bool FileExists(string filename)
    {
        return storage_isolated.FileExists(filename);
    }

    public override void DeleteFile(string target_filename)
    {
        if (!FileExists(target_filename))
            return;
        storage_isolated.DeleteFile(target_filename);
        // The caller is held for 100 ms after each real deletion; an absent file returns at once
        // without waiting.
        Thread.Sleep(100);
    }

    /// <summary>
    /// Walks depth first and hands the callback files from subfolders before this folder's own
    /// files. The store returns bare names, so every path is rebuilt as dirname + "/" + name.
    /// </summary>
    protected override void DirectoryRecursiveActionFiles(string dirname, Action<string> par)
    {
        foreach (string subFolder in storage_isolated.GetDirectoryNames(dirname + "/" + "*"))
            DirectoryRecursiveActionFiles(dirname + "/" + subFolder, par);
        foreach (string filename in storage_isolated.GetFileNames(dirname + "/" + "*"))
            par(dirname + "/" + filename);
    }
    /// <summary>
    /// Each subfolder is passed to the callback only after its own subfolders, so the deepest
    /// folders come first. DeleteDirectory depends on this order, because it can only remove
    /// folders that are already empty.
    /// </summary>
    protected override void DirectoryRecursiveActionDirs(string dirname, Action<string> par)
    {
        if (!storage_isolated.DirectoryExists(dirname))
            return;
        string[] names = null;
        if ((dirname != "" && dirname != "."))
        {
            names = storage_isolated.GetDirectoryNames(dirname + "/*");
        }
        else
            names = storage_isolated.GetDirectoryNames();
        foreach (string subFolder in names)
        {
            if (dirname == "." || dirname == "")
                DirectoryRecursiveActionDirs(subFolder, par);
            else
                DirectoryRecursiveActionDirs(dirname + "/" + subFolder, par);
            par(dirname + "/" + subFolder);
        }
    }

    /// <summary>
    /// Runs in three steps: every file in the tree is removed, then the subfolders from the deepest
    /// up, and the folder itself last. The isolated store deletes only empty folders.
    /// </summary>
    public override void DeleteDirectory(string dirname)
    {
        if (!DirectoryExists(dirname)) return;

        DirectoryRecursiveActionFiles(dirname, (str_f) =>
        {
            storage_isolated.DeleteFile(str_f);
        });

        DirectoryRecursiveActionDirs(dirname, (str_f) =>
        {
            storage_isolated.DeleteDirectory(str_f);
        });

        storage_isolated.DeleteDirectory(dirname);
    }

    /// <summary>
    /// Copies from the stream's current position to its end and always returns true; errors from
    /// the store propagate.
    /// </summary>
    public override bool FileFromStream(string target_filename, Stream stream)
    {
        if (!DirectoryExists(Path.GetDirectoryName(target_filename)))
            CreateDirectory(Path.GetDirectoryName(target_filename));
        using (var fileStream = storage_isolated.CreateFile(target_filename))
        {
            stream.CopyTo(fileStream);
        }
        return true;
    }

    /// <summary>
    /// An empty name or "." is taken as the store root, which always exists.
    /// </summary>
    public override bool DirectoryExists(string directoryName)
    {
        if ((directoryName.Length == 0) || (directoryName == ".") || directoryName == "")
            return true;
        return storage_isolated.DirectoryExists(directoryName);
    }

    public override void CreateDirectory(string directoryName)
    {
        // A trailing '/' is trimmed before the folder is created.
        storage_isolated.CreateDirectory(directoryName.TrimEnd('/'));
    }

    public override Stream CreateFile(string entryFileName)
    {
        if (!DirectoryExists(Path.GetDirectoryName(entryFileName)))
            CreateDirectory(Path.GetDirectoryName(entryFileName));
        return storage_isolated.CreateFile(entryFileName);
    }

    public override void CopyFile(string source, string target)
    {
        storage_isolated.CopyFile(source, target);
    }

    public override DateTimeOffset GetLastWriteTime(string filename)
    {
        return storage_isolated.GetLastWriteTime(filename);
    }

    public override long GetFileSize(string filename)
    {
        // The file is opened only to read its length and is closed again by the using block.
        using (var fs = storage_isolated.OpenFile(filename, FileMode.Open))
        {
            return fs.Length;
        }
    }

    /// <summary>
    /// An existing target is deleted only when overwrite is true; otherwise MoveFile is called
    /// while the target is still there.
    /// </summary>
    public override void RenameFile(string original_filename, string backup_name, bool overwrite)
    {
        if (FileExists(backup_name))
            if (overwrite)
            {
                DeleteFile(backup_name);
            }
        storage_isolated.MoveFile(original_filename, backup_name);
    }

    public override void RenameDirectory(string original_foldername, string backup_foldername)
    {
        storage_isolated.MoveDirectory(original_foldername, backup_foldername);
    }

    public override long getAvailableSpace()
    {
        // Reports the space left in the isolated store's quota, not on the device.
        return storage_isolated.AvailableFreeSpace;
    }

    public override void CleanUp()
    {
    }
}

/// <summary>
/// Maps each relative name onto override_base_folder, or else base_folder, plus subPath, all
/// through getWinPath; rooted names pass through untouched.
/// </summary>
public class FileManager_StorageFolder : FileManager
{
    public override void writeAllText(string fileName, StringBuilder sb)
    {
        // Writes the whole text at once, replacing any existing file.
        File.WriteAllText(getWinPath(fileName), sb.ToString());
    }

    public override Stream OpenStreamRead(string name)
    {
        return File.OpenRead(getWinPath(name));
    }

    public override Stream OpenStreamWrite(string relative_name, FileMode mode)
    {
        Stream stream;
        string name = getWinPath(relative_name);
        string directorypath = Path.GetDirectoryName(name);
        if (directorypath != null && directorypath.Length != 0 && !Directory.Exists(directorypath))
            Directory.CreateDirectory(directorypath);
        // Only Append opens the existing file at its end. Any other mode is ignored and goes
        // through CreateFile, which truncates, using the relative name so it is resolved again.
        if (mode == FileMode.Append)
            stream = File.Open(name, FileMode.Append);
        else
            stream = this.CreateFile(relative_name);
        return stream;
    }

    public override string[] GetDirs(string name)
    {
        // name serves as the pattern, not as a folder. Full paths of the base folder's direct
        // subfolders are filtered by FindFilesPatternToRegex.FindFilesEmulator.
        string rooted_base = getWinPath("");
        if (Directory.Exists(rooted_base))
            return FindFilesPatternToRegex.FindFilesEmulator(name, new List<string>(Directory.GetDirectories(getWinPath(""))));
        else
            return new string[0];
    }

    public override string[] GetSubfolders(string name, bool recursive)
    {
        string rooted_base = getWinPath(name);
        // Searches every depth below name and strips the resolved prefix and separators; e.g. base
        // "/data/saves" and "/data/saves/a/b" give "a/b".
        string[] dirs_uncut = Directory.GetDirectories(rooted_base, "*", SearchOption.AllDirectories);
        return dirs_uncut.Select((s) => { return s.Remove(0, rooted_base.Length).Trim('\\', '/'); }).ToArray();
    }

    public override string[] GetFiles(string path, string pattern)
    {
        if (Directory.Exists(getWinPath("")))
        {
            // The folder is listed unfiltered. The resolved prefix is then cut off to leave bare
            // names such as "x.dat", and only then is the pattern applied.
            var list = new List<string>(Directory.GetFiles(getWinPath(path)));

            string rootname = getWinPath(path);
            var removed = list.ConvertAll<string>(s => s.Replace("//", "/").Remove(0, rootname.Length).Trim('\\', '/'));
            return FindFilesPatternToRegex.FindFilesEmulator(pattern, removed);
        }
        else
            return new string[0];

    }

    /// <summary>
    /// A null or empty base means the working folder. It is made absolute and created straight
    /// away.
    /// </summary>
    public virtual void setBaseFolder(string rootedBase)
    {
        if (string.IsNullOrEmpty(rootedBase))
            rootedBase = ".";
        base_folder = Path.GetFullPath(rootedBase);
        initialize();
    }

    bool initialized = false;
    /// <summary>
    /// Any failure is swallowed and initialized stays false, so CreateFile tries again later.
    /// </summary>
    private void initialize()
    {
        try
        {
            if (!Directory.Exists(base_folder))
                CreateDirectory(base_folder);
            this.initialized = true;
        }
        catch (Exception)
        {
            return;
        }
    }

    public string BaseFolder
    {
        get
        {
            return base_folder;
        }
    }

    bool IsCloudStoredFolder = false;
    protected string base_folder = ".";
    public FileManager_StorageFolder(string base_folder) : this(base_folder, false) { }
    public FileManager_StorageFolder(string base_folder, bool isCloudStored)
    {
        this.IsCloudStoredFolder = isCloudStored;
        saveMethod = SaveMethod.STORAGEFOLDER;
        setBaseFolder(base_folder);
    }
    /// <summary>
    /// When set, override_base_folder replaces base_folder in getWinPath, and subPath is inserted
    /// between the base and the relative name.
    /// </summary>
    public string override_base_folder = null;
    public string subPath = null;
    /// <summary>
    /// Example: base "/data", subPath "slot1" and "a/b.txt" resolve to "/data/slot1/a/b.txt". A
    /// rooted path ignores the base, the override and subPath.
    /// </summary>
    public override string getWinPath(string path)
    {
        if (!Path.IsPathRooted(path))
            path = Path.GetFullPath(Path.Combine(
                    override_base_folder ?? base_folder,
                        subPath ?? "",
                        path));
        return path;
    }

    public override void CleanUp()
    {
    }
    public override bool FileExists(string filename)
    {
        return File.Exists(getWinPath(filename));
    }
    /// <summary>
    /// Returns quietly when the file does not exist.
    /// </summary>
    public override void DeleteFile(string target_filename)
    {
        if (!FileExists(target_filename))
            return;
        File.Delete(Path.Combine(getWinPath(target_filename)));
    }
    /// <summary>
    /// The recursion works because getWinPath returns rooted paths unchanged.
    /// </summary>
    protected override void DirectoryRecursiveActionFiles(string dirname, Action<string> par)
    {
        // Full paths come back, so they are handed on as they are.
        foreach (string subFolder in System.IO.Directory.GetDirectories(getWinPath(dirname)))
            DirectoryRecursiveActionFiles(subFolder, par);
        foreach (string filename in System.IO.Directory.GetFiles(getWinPath(dirname)))
            par(filename);
    }
    /// <summary>
    /// Reports only the direct subfolders, as full paths; nothing deeper is visited.
    /// </summary>
    protected override void DirectoryRecursiveActionDirs(string dirname, Action<string> par)
    {
        foreach (string subFolder in System.IO.Directory.GetDirectories(getWinPath(dirname)))
            par(subFolder);
    }

    public override void DeleteDirectory(string dirname)
    {
        if (!DirectoryExists(dirname)) return;
        // Deletes the folder and everything in it in one recursive call.
        Directory.Delete(getWinPath(dirname), true);
    }
    /// <summary>
    /// CreateFile would also create the parent. Copying starts at the stream's current position,
    /// and the method always returns true.
    /// </summary>
    public override bool FileFromStream(string relative_filename, Stream stream)
    {
        if (!DirectoryExists(Path.GetDirectoryName(relative_filename)))
            CreateDirectory(Path.GetDirectoryName(relative_filename));
        using (var fileStream = this.CreateFile(relative_filename))
        {
            stream.CopyTo(fileStream);
        }
        return true;
    }
    /// <summary>
    /// An empty name or "." is reported as existing without checking the disk.
    /// </summary>
    public override bool DirectoryExists(string directoryName)
    {
        if ((directoryName.Length == 0) || (directoryName == ".") || directoryName == "")
            return true;
        else
        {
            directoryName = getWinPath(directoryName);
            return Directory.Exists(directoryName);
        }
    }

    public override void CreateDirectory(string directoryName)
    {
        Directory.CreateDirectory(getWinPath(directoryName));
    }
    /// <summary>
    /// Retries base-folder creation if the constructor's attempt failed, then creates or truncates
    /// the file with a 4096-byte buffer.
    /// </summary>
    public override Stream CreateFile(string entryFileName)
    {
        if (!initialized)
            initialize();
        if (!DirectoryExists(Path.GetDirectoryName(entryFileName)))
            CreateDirectory(Path.GetDirectoryName(entryFileName));
        return File.Create(getWinPath(entryFileName), 4096);
    }

    public override void CopyFile(string source, string target)
    {
        // File.Copy is used without overwrite, so it fails when the target already exists.
        File.Copy(getWinPath(source), getWinPath(target));
    }

    public override DateTimeOffset GetLastWriteTime(string filename)
    {
        return File.GetLastWriteTime(getWinPath(filename));
    }

    public override long GetFileSize(string filename)
    {
        // A leading '/' is trimmed, so "/x.dat" resolves under the base folder instead of being
        // treated as rooted.
        return new FileInfo(getWinPath(filename.TrimStart('/'))).Length;
    }

    /// <summary>
    /// Creates the target folder when needed. A missing source does nothing; an existing target is
    /// removed only with overwrite, otherwise File.Move meets it.
    /// </summary>
    public override void RenameFile(string original_filename, string backup_name, bool overwrite)
    {
        if (!DirectoryExists(Path.GetDirectoryName(backup_name)))
            CreateDirectory(Path.GetDirectoryName(backup_name));
        if (FileExists(backup_name))
            if (overwrite)
                DeleteFile(backup_name);
        if (FileExists(original_filename))
            File.Move(getWinPath(original_filename), getWinPath(backup_name));
    }

    public override void RenameDirectory(string original_foldername, string backup_foldername)
    {
        Directory.Move(getWinPath(original_foldername), getWinPath(backup_foldername));
    }

    /// <summary>
    /// Returns the free space of the ready drive whose name equals the base path's root, or -1 when
    /// no drive matches.
    /// </summary>
    public override long getAvailableSpace()
    {
        foreach (DriveInfo drive in DriveInfo.GetDrives())
            if (drive.IsReady && drive.Name == Path.GetPathRoot(getWinPath(".")))
            {
                return drive.TotalFreeSpace;
            }
        return -1;
    }
}

/// <summary>
/// Archive operations carried out through a FileManager. Subclasses publish progress in
/// longOperationState.
/// </summary>
public abstract class ZipManager
{
    protected FileManager fileManager;

    /// <summary>
    /// Progress from 0 to 1; the SharpZipLib extractor sets it to -1 when extraction fails.
    /// </summary>
    private float _longOperationState = 0;
    public float longOperationState
    {
        get { return _longOperationState; }
        protected set { _longOperationState = value; }
    }

    public ZipManager(FileManager fileManager)
    {
        this.fileManager = fileManager;
    }

    public void extractFile(string archiveFilenameIn) { extractFile(archiveFilenameIn, null, null); }
    public abstract void extractFile(string archiveFilenameIn, string overrideRoot, List<string> ignore_files);

    public void packFolders(string filename, List<string> folder_names) { packFolders(filename, folder_names, false); }
    public abstract void packFolders(string filename, List<string> folder_names, bool recursive);

    public abstract void packFile(string zip_filename, string file_name);

    public abstract long getExtractedSize(string archiveFilenameIn, out List<string> content);


}

public class ZipManager_SharpZipLib : ZipManager
{
    public ZipManager_SharpZipLib(FileManager fileManager) : base(fileManager)
    {
    }

    /// <summary>
    /// Adds up the uncompressed Size of every entry, folders included, and collects all entry
    /// names. The archive is opened through the file manager.
    /// </summary>
    public override long getExtractedSize(string archiveFilenameIn, out List<string> content)
    {
        content = new List<string>();
        Stream stream = null;
        ICSharpCode.SharpZipLib.Zip.ZipFile zf = null;

        try
        {
            stream = fileManager.OpenStreamRead(archiveFilenameIn);
            zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(stream);
            long extractedSize = 0;
            foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zf)
            {
                extractedSize += zipEntry.Size;
                content.Add(zipEntry.Name);
            }
            return extractedSize;
        }
        catch (Exception E)
        {
            throw E;
        }
        finally
        {
            // Once the ZipFile exists, setting IsStreamOwner makes Close also close the file
            // stream. If the constructor failed, the stream is closed on its own.
            if (zf != null)
            {
                zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                zf.Close(); // Ensure we release resources
            }
            else
                stream?.Close();
        }
    }


    /// <summary>
    /// Makes two passes over the entries. The first totals the sizes that will be written, for use
    /// as the progress denominator; the second writes the files. No exception leaves this method:
    /// any failure sets longOperationState to -1.
    /// </summary>
    public override void extractFile(string archiveFilenameIn, string overrideRoot, List<string> ignore_files)
    {
        ICSharpCode.SharpZipLib.Zip.ZipFile zf = null;
        Stream zipStream = null;
        longOperationState = 0;
        try
        {
            zipStream = fileManager.OpenStreamRead(archiveFilenameIn);
            zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(zipStream);

            long extractedSize = 0;
            foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zf)
            {
                // Ignoring matches the bare file name, so "config.ini" skips "a/b/config.ini" at
                // any depth.
                if (ignore_files != null && ignore_files.Contains(Path.GetFileName(zipEntry.Name)))
                    continue;
                extractedSize += zipEntry.Size;
            }

            long extracted = 0;
            foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zf)
            {
                if (!zipEntry.IsFile)
                {
                    continue; // Ignore directories
                }
                if (ignore_files != null && ignore_files.Contains(Path.GetFileName(zipEntry.Name)))
                    continue;

                String entryFileName = zipEntry.Name.Replace("\\", "/");//fix windows slashes
                // Entries that are rooted or contain a ".." part are skipped, so every written
                // file stays below the file manager's root.
                if (!IsRelativeInsideRoot(entryFileName))
                    continue;
                // Only the first folder of the entry's path is replaced. E.g. "pack/maps/a.bin"
                // with overrideRoot "slot2" has dirParts[0] "pack", which gives
                // "slot2/maps/a.bin".
                if (overrideRoot != null)
                {
                    string dirName = Path.GetDirectoryName(entryFileName);
                    string[] dirParts = dirName.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    // An entry at the archive root has no folder to replace and stays there.
                    entryFileName = Path.Combine(
                        dirParts.Length == 0 ? dirName : overrideRoot + dirName.Substring(dirParts[0].Length),
                        Path.GetFileName(entryFileName));
                }

                Stream zipinputstream = zf.GetInputStream(zipEntry);
                String fullZipToPath = entryFileName;
                string directoryName = Path.GetDirectoryName(fullZipToPath);
                // Folders are created only for entries that sit inside one.
                if (directoryName.Length > 0)
                    if (!fileManager.DirectoryExists(directoryName))
                        fileManager.CreateDirectory(directoryName);

                using (var fileStream = fileManager.CreateFile(fullZipToPath))
                {
                    zipinputstream.MyCopyTo(fileStream);
                }
                extracted += zipEntry.Size;
                // Progress is counted in bytes; e.g. 100 of 400 bytes written gives 0.25.
                longOperationState = ((float)extracted) / extractedSize;
            }
            longOperationState = 1;
        }
        catch (Exception)
        {
            longOperationState = -1;
        }
        finally
        {
            if (zf != null)
            {
                zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                zf.Close(); // Ensure we release resources
            }
            else
                zipStream?.Close();
        }
    }


    /// <summary>
    /// Rejects empty or rooted names and any part equal to ".." after trimming. So "maps/../x"
    /// fails while "maps/..x" passes.
    /// </summary>
    private static bool IsRelativeInsideRoot(string entryName)
    {
        if (string.IsNullOrEmpty(entryName) || Path.IsPathRooted(entryName))
            return false;
        foreach (string part in entryName.Split('/', '\\'))
        {
            if (part.Trim() == "..")
                return false;
        }
        return true;
    }

    public override void packFolders(string filename, List<string> folder_names, bool recursive)
    {

        // The archive is created or truncated through the file manager, and level 3 favours speed
        // over size.
        using (Stream stream = fileManager.CreateFile(filename))
        {
            ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(stream);
            zipStream.SetLevel(3); //0-9, 9 being the highest level of compression

            CompressFolders(folder_names, zipStream, recursive);
            // Close also closes the file stream, which the using block then disposes again.
            zipStream.IsStreamOwner = true; // Makes the Close also Close the underlying stream
            zipStream.Close();
        }
    }

    /// <summary>
    /// Writes one entry named after the file's bare name and dated with its local last-write time.
    /// Zip64 is off, so no 64-bit size fields are written.
    /// </summary>
    public override void packFile(string zip_filename, string file_name)
    {
        using (Stream stream = fileManager.CreateFile(zip_filename))
        {
            ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(stream);
            zipStream.SetLevel(3); //0-9, 9 being the highest level of compression
            string filename = ICSharpCode.SharpZipLib.Zip.ZipEntry.CleanName(Path.GetFileName(file_name));
            ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(filename);
            entry.DateTime = fileManager.GetLastWriteTime(file_name).LocalDateTime;
            zipStream.UseZip64 = ICSharpCode.SharpZipLib.Zip.UseZip64.Off;
            zipStream.PutNextEntry(entry);
            using (Stream fs = fileManager.OpenStreamRead(file_name))
            {
                fs.CopyTo(zipStream);
            }
            zipStream.CloseEntry();
            zipStream.IsStreamOwner = true; // Makes the Close also Close the underlying stream
            zipStream.Close();
        }
    }

    private void CompressFolders(List<string> folder_names, ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream)
    {
        CompressFolders(folder_names, zipStream, false);
    }

    /// <summary>
    /// An existing file becomes a single entry; every other name is handled as a folder, and
    /// AddFolder skips those that do not exist.
    /// </summary>
    private void CompressFolders(List<string> folder_names, ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream, bool recursive)
    {
        foreach (string folder in folder_names)
        {
            if (fileManager.FileExists(folder))
                AddFile(zipStream, folder);
            else
                AddFolder(zipStream, folder, recursive);
        }

    }
    private void AddFile(ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream, string filename)
    {
        // The file is dated and read under its own name with '/' for '\\', so a rooted path keeps
        // its leading slash.
        filename = filename.Replace('\\', '/');
        // The entry name is the cleaned form of that path, so the archive follows the folder
        // layout of the names passed in.
        string entryName = ICSharpCode.SharpZipLib.Zip.ZipEntry.CleanName(filename);
        ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(entryName);
        entry.DateTime = fileManager.GetLastWriteTime(filename).LocalDateTime;
        zipStream.UseZip64 = ICSharpCode.SharpZipLib.Zip.UseZip64.Off;
        zipStream.PutNextEntry(entry);

        using (Stream fs = fileManager.OpenStreamRead(filename))
        {
            fs.CopyTo(zipStream);
        }

        zipStream.CloseEntry();
    }

    private void AddFolder(ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream, string folder, bool recursive)
    {
        if (!fileManager.DirectoryExists(folder))
            return;
        // Bare names come back, so the folder is put in front of each with '\\', which AddFile
        // then turns into '/'.
        string[] files = fileManager.GetFiles(folder, "*.*");
        // filenames are returned as "filename.ext", no
        // path information is included. Add the relative
        // path to the filename so we can access it.
        foreach (string file in files)
        {
            AddFile(zipStream, folder + "\\" + file);
        }

        if (recursive)
        {
            // On disk the subfolders cover every depth, so each one is added without recursion and
            // is visited once. The isolated store returns only direct subfolders, so there just
            // one level below folder is packed.
            string[] subfolders = fileManager.GetSubfolders(folder, recursive);
            foreach (string s in subfolders)
            {
                AddFolder(zipStream, Path.Combine(folder, s), false);
            }
        }
    }


}



/// <summary>
/// Builds folders under Android external storage with gameName as a path segment, e.g.
/// "Data/&lt;gameName&gt;/Saves" for user data.
/// </summary>
public static class SystemPaths
{

    // <summary> The path to the default user data folder
    // </summary>
    // <returns> The path to the default user data folder on
    // the desirable device
    // </returns>
    public static string UserDataFolder(string gameName, bool d2)
    {
        return Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Data", gameName, "Saves");
    }

    // <summary> The path to the settings folder
    // </summary>
    // <returns> The path to the default setting folder on
    // the desirable device
    // </returns>
    public static string ApplicationSupportFolder(string gameName, bool d2)
    {
        return Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Data", gameName, "Data");
    }

    // <summary> The path to the cache folder
    // </summary>
    // <returns> The path to the cache settings folder on
    // the desirable device
    // </returns>
    public static string CacheFolder(string gameName, bool d2)
    {
        // Gives the same layout as ApplicationSupportFolder but starts from a fixed "/sdcard"
        // prefix rather than the reported external storage path.
        return string.Format("/sdcard/Data/{0}/Data", gameName);
    }

    public static string ApplicationGroupFolder(string shared_group_name, string subfolder)
    {
        // Returns an empty string for any group and subfolder.
        return "";

    }
}

/// <summary>
/// Steps registered enumerators cooperatively: each Update advances every routine by one step.
/// Routines that have finished are collected in routinesToRemove and dropped after the loop,
/// because removing items from the list while a foreach runs over it would throw.
/// </summary>
public static class CoroutineManager
{
    static List<System.Collections.IEnumerator> coroutines = new List<System.Collections.IEnumerator>();
    static List<System.Collections.IEnumerator> routinesToRemove = new List<System.Collections.IEnumerator>();
    public static void Add(System.Collections.IEnumerator routine)
    {
        coroutines.Add(routine);
    }
    /// <summary>
    /// Add must not be called from a routine's own step, because that changes coroutines while the
    /// foreach walks it.
    /// </summary>
    public static void Update()
    {
        foreach (var routine in coroutines)
        {
            // A routine that yielded another enumerator waits: the nested one is stepped instead,
            // and its own nested yields are not followed.
            if (routine.Current is System.Collections.IEnumerator)
            {
                var subroutine = (System.Collections.IEnumerator)routine.Current;
                if (!subroutine.MoveNext())
                {
                    // When the nested enumerator ends, the parent advances in the same Update.
                    if (!routine.MoveNext())
                    {
                        routinesToRemove.Add(routine);
                    }
                }
            }
            else if (!routine.MoveNext())
            {
                routinesToRemove.Add(routine);
            }
        }
        CleanUp();
    }

    /// <summary>
    /// Yields 0 each step until the time has passed. systemClock.Now moves only when Time.Update
    /// refreshes it, so time passes in jumps; 0.5 seconds becomes 500 ms, and fractions of a
    /// millisecond are dropped.
    /// </summary>
    public static System.Collections.IEnumerator Pause(float time)
    {
        var lastTime = Common.Time.systemClock.Now.UtcDateTime;
        var delta = new TimeSpan(0, 0, 0, 0, (int)(time * 1000));
        while (delta.TotalMilliseconds > 0)
        {
            yield return 0;
            delta = delta - (Common.Time.systemClock.Now.UtcDateTime - lastTime);
            lastTime = Common.Time.systemClock.Now.UtcDateTime;
        }
        yield break;
    }
    /// <summary>
    /// Removes every finished routine, then empties the list for the next Update.
    /// </summary>
    static void CleanUp()
    {
        foreach (var c in routinesToRemove)
        {
            coroutines.Remove(c);
        }
        routinesToRemove.Clear();
    }
}
