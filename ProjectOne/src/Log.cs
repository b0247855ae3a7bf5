/*
 * Log collects entries in an in-memory list and writes them through a FileManager to a named file,
 * either as BinaryWriter strings or as plain text lines. The log and error overloads all funnel
 * into the virtual log(string, Category), which can prefix category and UTC time and flushes once
 * enough entries pile up. Flush and Close both go through transferDataToFile, which appends the
 * buffer to the end of the file. readDataFromFile flushes first, then reads binary strings back.
 * MemoryLog and NullLog pass a null FileManager and override logging and writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml.Serialization;

using ProjectOne;



namespace ProjectOne {
    /// <summary>
    /// Gestisce i log di base su file, tenendo i testi in un buffer prima di scriverli.
    /// </summary>
    public class Log {
        /// <summary>
        /// Number of buffered entries at which log(string, Category) calls Flush, so the 20th entry
        /// writes all 20 at once.
        /// </summary>
        private const int buffer_size = 20;
        public string file_name = null;
        /// <summary>
        /// True writes each entry with BinaryWriter as a length-prefixed string; false writes plain
        /// text lines with StreamWriter.
        /// </summary>
        private bool binary_mode;
        
        /// <summary>
        /// Array di stringhe che contiene le stringhe da scrivere sul file di log.
        /// </summary>
        public List<string> _buffer = new List<string>(10);

        /// <summary>
        /// When true every entry logged through log(string, Category) is prefixed with the
        /// upper-case category and the current UTC time.
        /// </summary>
        public bool category_and_date = true;
        private FileManager file_manager;

        /// <summary>
        /// The shorter constructors default to prefixed entries and append mode; this one also
        /// defaults to binary mode.
        /// </summary>
        public Log(FileManager fm, string file_name)
            : this(fm, file_name, true, true, true) {
        }
        public Log(FileManager fm, string file_name, bool binary_mode)
            : this(fm, file_name, binary_mode, true, true) {
        }

        public Log(FileManager fm, string file_name, bool binary_mode, bool category_and_date, bool append_mode) {

            file_manager = fm;

            this.binary_mode = binary_mode;
            this.file_name = file_name;
            this.category_and_date = category_and_date;
            // With append_mode false an existing file is deleted so logging starts empty; the null
            // check lets subclasses pass no FileManager.
            if (!append_mode&&file_manager!=null&&file_manager.FileExists(file_name))
                file_manager.DeleteFile(file_name);
        }

        public List<string> readDataFromFile() {

            // Flushing first makes entries still waiting in the buffer part of what is read back.
            Flush();

            var result = new List<string>();

            if (!file_manager.FileExists( file_name )) {
                log("Il file di Log non esiste");
                return result;
            }


            using (var reader = file_manager.OpenStreamBinaryRead( file_name )) {

                while (reader.BaseStream.Position != reader.BaseStream.Length) {
                    // Inserting at index 0 reverses file order, so entries written A, B, C come
                    // back as C, B, A.
                    result.Insert( 0, reader.ReadString() );
                }
            }

            return result;
        }

        public void log(string format, params object[] args) {
            log(string.Format(format, args), Category.General);
        }
        public void log(string text) {
            log(text, Category.General);
        }
        public void log(object text) {
            log(text.ToString(), Category.General);
        }

        public virtual void log(string text, Category cat) {

            // The prefixed form reads "CATEGORY: <time UTC> text", with the time from
            // Common.Time.systemClock in invariant-culture format.
            if (category_and_date)
                _buffer.Add(string.Format("{0}: <{1} UTC> {2}", cat.ToString().ToUpper(), Common.Time.systemClock.Now.UtcDateTime.ToString( CultureInfo.InvariantCulture ), text));
            else
                _buffer.Add(string.Format("{0}", text));

            if (_buffer.Count >= buffer_size)
                Flush();
        }

        public void error(string text) {
            error(text, null);
        }

        public void error(string text, Exception e) {
            // When an exception is given, its message becomes a second Error entry right after the
            // text.
            log(text, Category.Error);
            if (e != null)
                log(e.Message, Category.Error);
        }

        /// <summary>
        /// Aggiunge un testo al buffer e lo scrive subito su file
        /// </summary>
        /// <param name="text"></param>
        public void logToFile(string text) {
            // Skips the category/date prefix: the text goes in as given and is written at once
            // together with any earlier buffered entries.
            _buffer.Add(text);
            Flush();
        }



        /// <summary>
        /// Flush buffer to file and clear buffer
        /// </summary>
        public virtual void Flush() {

            transferDataToFile();
            _buffer.Clear();
        }

        public virtual void transferDataToFile() {

            lock (_buffer) {

                // With an empty buffer the file is not opened at all.
                if (_buffer.Count <= 0)
                    return;

                using (var file = file_manager.OpenStreamWrite( file_name, FileMode.Append ))
                    if (binary_mode) {

                        // Moving to the end keeps existing content and places new entries after
                        // it.
                        file.Position = file.Length;

                        var writer = new BinaryWriter( file );

                        for (int i = 0; i < _buffer.Count; i++) {
                            // Each binary string carries its own trailing newline.
                            writer.Write( _buffer[i] + "\n" );
                        }
                        writer.Flush();
                        file.Close();

                    } else {
                        file.Position = file.Length;
                        var writer = new StreamWriter( file );
                        for (int i = 0; i < _buffer.Count; i++) {
                            writer.WriteLine( _buffer[i] );
                        }
                        writer.Flush();
                        file.Close();
                    }
                // Clearing inside the lock means entries are dropped only after they were written.
                _buffer.Clear();


            }
        }

        /// <summary>
        /// Closes the log file
        /// </summary>
        public void Close() {

            // Writes out whatever is still buffered.
            transferDataToFile();
        }

        /// <summary>
        /// Category names appear upper-cased in the entry prefix.
        /// </summary>
        public enum Category {

            General,
            Proc,
            Error,
            All
        }
    }


    /// <summary>
    /// Log che memorizza i testi solo in memoria, senza scrivere su file.
    /// </summary>
    public class MemoryLog : Log {



        /// <summary>
        /// Holds the raw text of each entry; no category or time is added.
        /// </summary>
        List<String> fullFile = new System.Collections.Generic.List<string>();


        /// <summary>
        /// With a null FileManager the constructor skips the delete even though append_mode is
        /// false.
        /// </summary>
        public MemoryLog()
            : base( null, null, false, false, false ) {

        }

        public override void log(string text, Category cat) {

            fullFile.Add(text);
        }

        /// <summary>
        /// Empty overrides keep the null FileManager from ever being used.
        /// </summary>
        public override void Flush() {
        }

        public override void transferDataToFile() {
        }
    }

    /// <summary>
    /// Simple class to use when you need a log not to write anything.
    /// </summary>
    public class NullLog : Log {

        /// <summary>
        /// Same null arguments as MemoryLog; every override discards its input.
        /// </summary>
        public NullLog() : base(null, null, false, false, false) {
        }

        public override void log(string text, Category cat) {
        }

        public override void Flush() {
        }

        public override void transferDataToFile() {
        }
    }
}
