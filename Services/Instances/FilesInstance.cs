/*
 * Keeps directory watchers in a table keyed by path: AddDicPath creates a non-recursive
 * FileSystemWatcher for a new path, turns its events on and hooks the given handlers, and
 * RemoveDicPath turns a watcher's events off, drops it from the table and returns it.
 */
using System.Collections.Generic;
using System.IO;

namespace Services.Instances
{
    public class FilesInstance
    {

        private FilesInstance instance;
        public FilesInstance Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FilesInstance();
                }
                return instance;
            }
        }
        private Dictionary<string, FileSystemWatcher> DicWatchers = new Dictionary<string, FileSystemWatcher>();

        public void AddDicPath(string path, Dictionary<string, object> fileEvents)
        {
            // A path already in the table is skipped, and so are the handlers passed with the
            // repeat call.
            if (!DicWatchers.ContainsKey(path))
            {
                // A directory that does not exist makes the FileSystemWatcher constructor throw
                // before anything is added to the table.
                var fs = new FileSystemWatcher(path);
                fs.IncludeSubdirectories = false;
                fs.EnableRaisingEvents = true;
                // Only the exact keys "created", "deleted", "renamed" and "error" attach a
                // handler; any other key is ignored.
                foreach (var item in fileEvents)
                {
                    switch (item.Key)
                    {
                        case "created":
                            fs.Created += item.Value as FileSystemEventHandler;
                            break;
                        case "deleted":
                            fs.Deleted += item.Value as FileSystemEventHandler;
                            break;
                        case "renamed":
                            {
                                fs.Renamed += item.Value as RenamedEventHandler;
                                break;
                            }
                        case "error":
                            fs.Error += item.Value as ErrorEventHandler;
                            break;
                    }
                }
                DicWatchers.Add(path, fs);
            }

        }

        public FileSystemWatcher RemoveDicPath(string path)
        {
            // An unknown path makes the indexer throw KeyNotFoundException; the watcher is
            // returned without being disposed, so the caller owns it.
            FileSystemWatcher watcher = DicWatchers[path];
            watcher.EnableRaisingEvents = false;
            DicWatchers.Remove(path);
            return watcher;
        }
    }
}
