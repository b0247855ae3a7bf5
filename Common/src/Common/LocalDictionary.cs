/*
 * Holds keyed lists of strings that load from and save to two formats. The text format puts a key
 * on one line and its values on the indented lines after it. The binary format is a counted list
 * of keys, each followed by its counted values. remap rewrites every value's characters through a
 * code table once and then marks the dictionary. TryGetInt and TryGetBool read single typed values
 * without throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Common
{
    public class LocalDictionary : Dictionary<string, string[]>, IBinarizable
      {
          public LocalDictionary()
              : base()
          {
          }

          public LocalDictionary(BinaryReader br)
          {
              binary_read(br);
          }

          /// <summary>
          /// Lines met before the first key line are dropped, because the value list is cleared
          /// when a key is found. A repeated key keeps only its last block of values.
          /// </summary>
          public LocalDictionary(System.IO.TextReader tr)
          {
              string line = tr.ReadLine();
              string key = "";
              List<string> values = new List<string>();
              while (line != null)
              {
                  if (!string.IsNullOrEmpty(line))
                  {
                      // A line indented by eight spaces counts as a value, like a tab-indented
                      // one; the leading spaces are trimmed below.
                      if (line.StartsWith("        "))
                      {
                          line.Remove(0, 8);
                          line = "\t" + line;
                      }
                      if (line[0] == '\t')
                      {
                          line = line.Remove(0, 1).TrimStart(' ');
                          values.Add(line);
                      }
                      else
                      {
                          if (key != "")
                              this[key] = values.ToArray();
                          // Spaces inside a key are removed, so "MY KEY" is stored as "MYKEY".
                          key = line.Replace(" ", "");
                          values.Clear();
                      }
                  }
                  line = tr.ReadLine();
              }
              // The last key has no following key line to store it, so it is stored here.
              if (key != "")
                  this[key] = values.ToArray();
          }

          /// <summary>
          /// Layout is an int32 key count, then for each key its length-prefixed string, an int32
          /// value count and the value strings; binary_read expects the same order.
          /// </summary>
          public void binary_write(BinaryWriter bw)
          {
              int count = this.Keys.Count;
              bw.Write(count);
              foreach (string key in this.Keys)
              {
                  bw.Write(key);
                  string[] values = this[key];
                  bw.Write(values.Length);
                  for (int i = 0; i < values.Length; i++)
                      bw.Write(values[i]);
              }
          }

          /// <summary>
          /// Entries are added over any existing ones, so a repeated key keeps the values read
          /// last.
          /// </summary>
          public void binary_read(BinaryReader br)
          {
              int count = br.ReadInt32();
              for (int i = 0; i < count; i++)
              {
                  string key = br.ReadString();
                  string[] values = new string[br.ReadInt32()];
                  for (int v = 0; v < values.Length; v++)
                      values[v] = br.ReadString();
                  this[key] = values;
              }
          }

          /// <summary>
          /// A character equal to map[i] becomes the character with code i + 32; with map
          /// ['a','b'], "ab" becomes " !". The REMAPPED entry is added after the loop, so it is
          /// never remapped itself and it blocks a second call.
          /// </summary>
          public void remap(List<char> map)
          {
              if (this.ContainsKey("REMAPPED"))
                  throw new Exception("File already remapped");
              int offset = 32;
              int[] reverse = map.Select(c => (int)c).ToArray();
              int max = reverse.Max();
              int[] indices = new int[max + 1];
              // Codes up to the largest mapped one that are not in the map keep index 0 and so
              // become '\0'.
              for (int i = 0; i < reverse.Length; i++)
                  indices[reverse[i]] = i + offset;
              // Iterating a snapshot lets the loop assign entries while walking them.
              foreach (KeyValuePair<string, string[]> entry in this.ToList())
              {
                  string[] new_values = new string[entry.Value.Length];
                  for (int v = 0; v < entry.Value.Length; v++)
                  {
                      var value = entry.Value[v];
                      // Null values stay null in the new array.
                      if (value == null)
                          continue;
                      string new_value = "";
                      foreach (char c in value)
                          new_value += ((char)indices[(int)c]);
                      new_values[v] = new_value;
                  }
                  this[entry.Key] = new_values;
              }
              this["REMAPPED"] = new[] { "TRUE" };
          }

          /// <summary>
          /// Writes entries unsorted, one tab-prefixed line per value, with no splitting of values
          /// that contain newlines.
          /// </summary>
          public void text_write(System.IO.TextWriter dic_writer)
          {
              foreach (var definition in this)
              {
                  dic_writer.WriteLine(definition.Key);
                  foreach (string def in definition.Value)
                      dic_writer.WriteLine("\t" + def);
              }
          }

          /// <summary>
          /// Entries are sorted by key. A value holding newlines becomes several tab-prefixed
          /// lines, so the text constructor reads it back as several values.
          /// </summary>
          public void Write(System.IO.StreamWriter sw)
          {
              var sorted = this.OrderBy(k => k.Key);

              foreach (var definition in sorted)
              {
                  sw.WriteLine(definition.Key);
                  foreach (string def in definition.Value)
                  {
                      if (def.Contains('\n'))
                      {
                          foreach (string line in def.Split('\n'))
                          {
                              sw.Write('\t');
                              sw.WriteLine(line);
                          }
                      }
                      else
                      {
                          sw.Write('\t');
                          sw.WriteLine(def);
                      }
                  }
              }
          }

          /// <summary>
          /// output is left unchanged if the key is missing, the index is past the end or the text
          /// does not parse.
          /// </summary>
          public void TryGetInt(string key, int sub_index, ref int output)
          {
              string[] ret = null;
              int init = output;
              if (!this.TryGetValue(key, out ret))
                  return;
              if (ret.Length <= sub_index)
                  return;
              // int.TryParse sets output to 0 on failure, so the value from before the call is
              // restored; with output 5 and value "abc", output stays 5.
              if (!int.TryParse(ret[sub_index], out output))
                  output = init;
          }

          public void TryGetBool(string key, int sub_index, ref bool output)
          {
              string[] ret = null;
              bool init = output;
              if (!this.TryGetValue(key, out ret))
                  return;
              if (ret.Length <= sub_index)
                  return;
              if (!bool.TryParse(ret[sub_index], out output))
                  output = init;
          }
      }
}
