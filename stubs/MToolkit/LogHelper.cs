// Stand-in for the vendor's MToolkit.Log: writes one log file per application and day under LogPath.
using System;
using System.IO;
using System.Linq;

namespace MToolkit.Log
{
    public class LogParamModel
    {
        public string LogPath { get; set; }
        public string AppName { get; set; }
        public bool IsLogEnabled { get; set; }
    }

    public static class LogHelper
    {
        private static readonly object sync = new object();
        private static LogParamModel param;

        public static void LogHelperInit(LogParamModel logParam)
        {
            param = logParam;
            if (param.IsLogEnabled) Directory.CreateDirectory(Folder);
        }

        private static string Folder => Path.Combine(param.LogPath, param.AppName ?? "App");

        public static void LogInfo(string message) => Write("INFO", message);

        public static void LogError(string message) => Write("ERROR", message);

        public static void LogError(Exception ex) => Write("ERROR", ex?.ToString());

        /// <summary>Keeps the newest <paramref name="num"/> log files and deletes the rest.</summary>
        public static void DeleteLogsByNum(int num)
        {
            if (param == null || !Directory.Exists(Folder)) return;
            foreach (var file in new DirectoryInfo(Folder).GetFiles("*.log").OrderByDescending(f => f.Name).Skip(num))
                file.Delete();
        }

        private static void Write(string level, string message)
        {
            if (param == null || !param.IsLogEnabled) return;
            lock (sync)
            {
                File.AppendAllText(Path.Combine(Folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    $"{DateTime.Now:HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}");
            }
        }
    }
}
