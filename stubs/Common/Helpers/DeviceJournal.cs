// Part of the stand-ins for the device driver libraries (no such class is called by the program):
// the stand-in printer and card terminal keep what they were sent as text files in one folder.
using System;
using System.IO;
using System.Text;

namespace Common.Helpers
{
    /// <summary>
    /// Folder where the stand-in devices keep their documents and counters.
    /// </summary>
    public static class DeviceJournal
    {
        private static readonly object locker = new object();
        private static string folder;

        /// <summary>
        /// The folder; by default "DeviceJournal" in the user's local application data.
        /// </summary>
        public static string Folder
        {
            get => folder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "DeviceJournal");
            set => folder = value;
        }

        /// <summary>
        /// Writes a document of a device to "device/name.txt" and returns its path.
        /// </summary>
        public static string WriteDocument(string device, string name, string text)
        {
            lock (locker)
            {
                string path = DocumentPath(device, name);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, text, Encoding.UTF8);
                return path;
            }
        }

        /// <summary>
        /// Adds a delta to the named counter of a device, keeps it in the folder and returns the new value.
        /// </summary>
        public static long AddToCounter(string device, string counter, long delta)
        {
            lock (locker)
            {
                string path = CounterPath(device, counter);
                long value = ReadCounter(device, counter) + delta;
                File.WriteAllText(path, value.ToString());
                return value;
            }
        }

        /// <summary>
        /// Adds one to the named counter of a device and returns the new value.
        /// </summary>
        public static long NextNumber(string device, string counter) => AddToCounter(device, counter, 1);

        /// <summary>
        /// Reads the named counter of a device (0 when it was never set).
        /// </summary>
        public static long ReadCounter(string device, string counter)
        {
            lock (locker)
            {
                string path = CounterPath(device, counter);
                return File.Exists(path) && long.TryParse(File.ReadAllText(path).Trim(), out var value) ? value : 0;
            }
        }

        /// <summary>
        /// Sets the named counter of a device back to 0.
        /// </summary>
        public static void ResetCounter(string device, string counter)
        {
            lock (locker)
            {
                File.WriteAllText(CounterPath(device, counter), "0");
            }
        }

        /// <summary>
        /// Path of a document written by <see cref="WriteDocument"/>.
        /// </summary>
        public static string DocumentPath(string device, string name) => Path.Combine(Folder, device, name + ".txt");

        private static string CounterPath(string device, string counter)
        {
            string path = Path.Combine(Folder, device, counter + ".counter");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }
    }
}
