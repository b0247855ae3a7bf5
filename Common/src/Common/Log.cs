/*
 * Buffers formatted log lines and appends them through a FileManager once twenty are pending, or
 * on an explicit flush. In binary mode each line is a length-prefixed string; in text mode it is a
 * plain text line. After each write the file is renamed with an "_old" suffix once it passes 512
 * KB. readDataFromFile reads the binary entries back with the newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Globalization;


namespace Common
{
    public class Log
    {
        const int buffer_size = 20;
        public string file_name;
        bool binary_mode;
        FileManager file_manager;
        
		/// <summary>
		/// Defaults to binary mode, category and time prefixes, and appending to an existing file.
		/// </summary>
		public Log(FileManager fm, string file_name) : this (fm, file_name, true, true, true){ }
        public Log(FileManager fm, string file_name, bool binary_mode) : this (fm, file_name, binary_mode, true, true){ }
        public List<string> _buffer = new List<string>(buffer_size / 2);
        public bool category_and_date = true;
        long max_log_size = 0x100000 / 2; //512 Kb

        public Log(FileManager fm, string file_name, bool binary_mode, bool category_and_date, bool append_mode)
        {
            this.file_manager = fm;
            this.binary_mode = binary_mode;
            this.file_name = file_name;
            this.category_and_date = category_and_date;
            // When not appending, an existing file is deleted when the log is built.
            if (!append_mode && file_manager != null)
                if (file_manager.FileExists(file_name)) 
                    file_manager.DeleteFile(file_name);
        }

        public List<string> readDataFromFile()
        {
            Flush(); //NON BISOGNA METTERE UN LOG IN questa funzione
            List<string> result = new List<string>();
            if (!file_manager.FileExists(file_name))
            {
                log("Il file di Log non esiste");
                return result;
            }

            using (BinaryReader sr = file_manager.OpenStreamBinaryRead(file_name))
            {
                while (sr.BaseStream.Position != sr.BaseStream.Length)
                {
                    // Inserting at the front reverses file order, so the last written entry comes
                    // first.
                    result.Insert(0, sr.ReadString());
                }
            }
            return result;
        }

        //log con formattazione
        public void log(string format, params object[] args)
        {
            log(string.Format(format, args), Category.General);
        }

        public void log(string text)
        {
            log(text, Category.General);
        }

        //per fare Debug.log
        public void log(object text)
        {
            log(text.ToString(), Category.General);
        }

        public enum Category { General, Proc, Error, All }
        public virtual void log(string text, Category cat)
        {
			lock (_buffer)
			{
				// A prefixed line reads like "ERROR: <time UTC> text", with the time in invariant
				// culture.
				if (category_and_date)
					_buffer.Add(string.Format("{0}: <{1} UTC> {2}",
                                        cat.ToString().ToUpper(),
						Time.systemClock.Now.UtcDateTime.ToString(CultureInfo.InvariantCulture),
                                        text));
				else
					_buffer.Add(string.Format("{0}", text));
			}

            if (_buffer.Count >= buffer_size)
                Flush();
        }

        public void error(string text)
        {
            error(text, null);
        }

        public void error(string text, Exception e)
        {
            log(text, Category.Error);
            if (e != null)
                    log(e.Message, Category.Error);
        }

        public void logToFile(string text)
        {
            lock (_buffer)
                _buffer.Add(text);
            Flush();
        }

        /// <summary>
        /// Monitor locks are reentrant, so taking the buffer lock again inside transferDataToFile
        /// does not block.
        /// </summary>
        public virtual void Flush()
        {
            lock (_buffer)
            {
                transferDataToFile();
                _buffer.Clear();
            }
        }

        public virtual void transferDataToFile()
        {
            lock (_buffer)
            {
                // Returning here also skips the size check below, so rotation happens only after
                // something was written.
                if (_buffer.Count <= 0)
                    return;

                using (Stream logStream = file_manager.OpenStreamWrite(file_name, FileMode.Append))
                {
                    if (binary_mode)
                    {
                        logStream.Position = logStream.Length;
                        BinaryWriter bw = new BinaryWriter(logStream);
                        foreach (string s in _buffer.ToArray())
                        {
                            // Each binary entry gets a trailing newline inside its length-prefixed
                            // string.
                            bw.Write(s+"\n");
                        }
                        bw.Flush();
                    }
                    else
                    {
                        logStream.Position = logStream.Length;
                        StreamWriter sw = new StreamWriter(logStream);
                        foreach (string s in _buffer.ToArray())
                        {
                            sw.WriteLine(s);
                        }
                        sw.Flush();
                    }
                    logStream.Close();
                }
                _buffer.Clear();
            }

            if (file_manager.FileExists(file_name))
                if (file_manager.GetFileSize(file_name) > max_log_size)
                {
                    string oldName = Path.GetFileNameWithoutExtension(file_name);
                    string oldExt = Path.GetExtension(file_name);
                    // The true argument is passed so the rename can replace an earlier "_old"
                    // file.
                    file_manager.RenameFile(file_name, oldName + "_old" + oldExt, true);
                }
        }

        public void Close()
        {
            transferDataToFile();
        }
    }
}
