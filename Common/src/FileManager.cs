/*
 * Declares an abstract storage layer for named files and folders, which concrete subclasses
 * implement, and adds a few helpers around it. OpenStreamBinaryRead is the base class's only
 * concrete member, and it wraps OpenStreamRead. FindFilesEmulator gives a storage with no native
 * search wildcard matching: it turns the pattern into an anchored, case-insensitive regex and
 * filters a list of names by their last part. MyCopyTo forwards to Stream.CopyTo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Storage for saves, logs and settings. Names are relative to the manager's root unless getWinPath
/// says otherwise.
/// </summary>
public abstract class FileManager
{
    /// <summary>
    /// Starts as NOTSET until a caller assigns a method.
    /// </summary>
    public SaveMethod saveMethod = SaveMethod.NOTSET;

    public abstract Stream OpenStreamRead(string name);
    public abstract Stream OpenStreamWrite(string name, FileMode mode);
    public abstract string[] GetDirs(string name);
    public abstract void writeAllText(string name, StringBuilder sb);
    public abstract string[] GetSubfolders(string name, bool recursive);
    public abstract string[] GetFiles(string path, string pattern);
    public abstract string getWinPath(string path);
    public abstract bool FileExists(string filename);
    public abstract void DeleteFile(string target_filename);
    protected abstract void DirectoryRecursiveActionFiles(string dirname, Action<string> par);
    protected abstract void DirectoryRecursiveActionDirs(string dirname, Action<string> par);
    public abstract void DeleteDirectory(string dirname);
    public abstract bool FileFromStream(string target_filename, Stream stream);
    public abstract bool DirectoryExists(string directoryName);
    public abstract void CreateDirectory(string directoryName);
    public abstract Stream CreateFile(string entryFileName);
    public abstract void CopyFile(string source, string target);
    public abstract DateTimeOffset GetLastWriteTime(string filename);
    public abstract long GetFileSize(string filename);
    public abstract void RenameFile(string original_filename, string backup_name, bool overwrite);
    public abstract void RenameDirectory(string original_foldername, string backup_foldername);
    public abstract long getAvailableSpace();
    public abstract void CleanUp();

    public BinaryReader OpenStreamBinaryRead(string name)
    {
        // BinaryReader(Stream) disposes the stream along with itself, so the caller must dispose
        // only the reader.
        return new BinaryReader(OpenStreamRead(name));
    }
}

/// <summary>
/// Filters names (by their last part) with a file-search pattern ('*' any run, '?' one character; "*.*" takes every name).
/// </summary>
public static class FindFilesPatternToRegex
{
    public static string[] FindFilesEmulator(string pattern, List<string> names)
    {
        // Without this, "*.*" would become "^.*\..*$" and reject names that have no dot, such as
        // "README".
        if (pattern == "*.*")
            pattern = "*";
        // Escaping first makes other regex characters literal; only the escaped \* and \? are then
        // turned back into wildcards. For example, "save?.dat" becomes "^save.\.dat$", which
        // matches "SAVE1.dat" but not "save12.dat".
        var regex = new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
        // Only the last path segment is tested, so "slots/save1.dat" matches "save?.dat".
        return names.Where(n => regex.IsMatch(Path.GetFileName(n))).ToArray();
    }
}

public static class StreamExtensions
{
    public static void MyCopyTo(this Stream source, Stream destination)
    {
        source.CopyTo(destination);
    }
}
