/*
 * Static helpers used across the program: a replaceable shared random generator, conversion
 * between byte arrays and structs through temporary unmanaged memory, regex helpers, a generic
 * clamp, a repeating timer factory, and file-system helpers for unique names and emptying folders.
 * The members do not call each other. The only shared state is the Random property, which Seed
 * replaces so that later readers get the seeded generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Runtime.InteropServices;
using System.IO;

namespace dorvalix
{
    public class CSUtilities
    {
        /// <summary>
        /// Seed swaps this instance out entirely, so code that cached the previous instance keeps
        /// using the unseeded one.
        /// </summary>
        public static Random Random { get; private set; } = new Random();

        public static Random Seed(int seed)
        {
            var random = new Random(seed);

            Random = random;

            return random;
        }

        /// <summary>
        /// Copies bytes from buffer starting at offset into an unmanaged block of T's marshalled
        /// size, then marshals that block into obj. When fewer than size bytes remain and pad is
        /// false, it returns false and obj is untouched. With pad, the missing tail is zero-filled.
        /// For example, with size 8, a 6-byte buffer and offset 0, min is 6, so 6 bytes are copied
        /// and the last 2 stay zero.
        /// </summary>
        public static bool toStruct<T>(byte[] buffer, ref T obj, bool pad = false, int offset = 0)
        {
            int size = Marshal.SizeOf(typeof(T));
            int min = buffer.Length - offset;

            if (size <= min || pad)
            {
                IntPtr ptr = IntPtr.Zero;

                try
                {
                    ptr = Marshal.AllocHGlobal(size);

                    if (ptr != IntPtr.Zero)
                    {
                        // AllocHGlobal memory is uninitialised, so zeroing is only needed when the
                        // copy will not fill the whole block.
                        if (size > min)
                            W32.RtlZeroMemory(ptr, new UIntPtr((uint)size));

                        Marshal.Copy(buffer, offset, ptr, Math.Min(size, min));

                        obj = (T)Marshal.PtrToStructure(ptr, typeof(T));

                        return true;
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(ptr);
                }
            }

            return false;
        }

        /// <summary>
        /// On failure this returns default(T), not the freshly constructed T.
        /// </summary>
        public static T toStruct<T>(byte[] buffer, bool pad = false, int offset = 0) where T : new()
        {
            T obj = new T();

            return toStruct(buffer, ref obj, pad, offset)
                ? obj
                : default(T);
        }

        /// <summary>
        /// Marshals obj into a new byte array of exactly Marshal.SizeOf(T) bytes, the reverse of
        /// toStruct.
        /// </summary>
        public static byte[] toBytes<T>(T obj) where T : new()
        {
            int length = Marshal.SizeOf(typeof(T));
            IntPtr ptr = IntPtr.Zero;

            try
            {
                ptr = Marshal.AllocHGlobal(length);

                if (ptr != IntPtr.Zero)
                {
                    Marshal.StructureToPtr(obj, ptr, fDeleteOld: false);

                    var buffer = new byte[length];

                    Marshal.Copy(ptr, buffer, 0, length);

                    return buffer;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }

            return null;
        }


        /// <summary>
        /// Finds groups of strings using regular expression match
        /// </summary>
        /// <param name="input">input string.</param>
        /// <param name="pattern">pattern to search for.</param>
        /// <param name="options">Regex Options to search with.</param>
        public static List<string> Match(string input, string pattern, RegexOptions options = RegexOptions.IgnoreCase)
        {
            var m = Regex.Match(input, pattern, options);

            // Only the first match is used. Element 0 is the whole matched text and capture groups
            // follow in group order. No match gives an empty list.
            return m.Success ? m.Groups.Cast<Group>().Select(g => g.Value).ToList() : new List<string>();
        }


        public static T Clamp<T>(T value, T min,T max) where T : IComparable<T>
        {
            // Max is tested before min. For example, Clamp(5, 0, 3) returns 3 and Clamp(-1, 0, 3)
            // returns 0.
            if (value.CompareTo(max) > 0)
                return max;

            else if(value.CompareTo(min) < 0)
                return min;

            return value;
        }


        public static string SplitCamelCase(string input, string seperator = " ")
        {
            // The lookbehind inserts the separator before each uppercase letter that directly
            // follows a lowercase one. "SplitCamelCase" becomes "Split Camel Case", while
            // "HTTPServer" is unchanged.
            return Regex.Replace(
                input,
                "(?<=[a-z])([A-Z])",
                string.Format("{0}$1", seperator), RegexOptions.Compiled);
        }


        /// <summary>
        /// Schedules an event at a certain interval.
        /// </summary>
        /// <param name="handler">Event handler to call at interval.</param>
        /// <param name="span">Span of elapsed time between each call.</param>
        /// <param name="paused">False to start timer immediately.</param>
        /// <param name="synced">False to allow multiple thread interruptions and unsynced calls.</param>
        /// <param name="immediate">True to begin the timer immediately.</param>
        public static Timer Schedule(ElapsedEventHandler handler, TimeSpan span, bool paused = false, bool synced = false, bool immediate = false)
        {
            var timer = new Timer();

            // With immediate, the first tick fires after 1 ms, and the handler then restores the
            // real span before calling the handler.
            timer.Interval = immediate ? 1 : span.TotalMilliseconds;
            timer.AutoReset = true;

            timer.Elapsed += (sender, e) => {
                // With synced, the timer is stopped while the handler runs so ticks cannot
                // overlap, and it is restarted afterwards.
                if (synced)
                    timer.Stop();
                if (timer.Interval == 1)
                    timer.Interval = span.TotalMilliseconds;

                handler(sender, e);

                if (synced)
                    timer.Start();
            };

            if(!paused)
                timer.Start();

            return timer;
        }



        /// <summary>
        /// Renames a path to a unique one if it already exists.
        /// </summary>
        /// <param name="filename">Path to validate.</param>
        /// <param name="format">Format string for appended index.</param>
        public static string MakeUnique(string filename, string format = ".{0:d3}")
        {
            if (!File.Exists(filename))
                return filename;

            string path = Path.GetDirectoryName(filename);
            string name = Path.GetFileNameWithoutExtension(filename);
            string ext = Path.GetExtension(filename);
            // The starting index is the count of files matching name*.* in that folder, which
            // skips numbers that are probably taken. For example, with log.txt and log.001.txt
            // present, i is 2 and the first candidate is log.002.txt.
            int i = Directory.GetFiles(string.IsNullOrEmpty(path) ? "." : path, $"{name}*.*").Length;

            // The loop keeps incrementing until a name is free. With an empty directory part,
            // Path.Combine leaves the name relative.
            while (File.Exists(filename))
                filename = Path.Combine(path, name + string.Format(format, i++) + ext);

            return filename;
        }

        public static void ClearDirectory(string path)
        {
            // Files are deleted first, then each subdirectory recursively, and the folder at path
            // itself is kept.
            Array.ForEach(Directory.GetFiles(path), File.Delete);
            Array.ForEach(Directory.GetDirectories(path), x => Directory.Delete(x, recursive: true));
        }


    }
}
