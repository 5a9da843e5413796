using System;
using CommonLib.Events.Enums;

namespace CommonLib.Events.Entities
{
    /// <summary>
    /// FileType is 1 for a photo and 2 for a video, the numbers of FileTypeEnum.
    /// </summary>
    public class FileEntity
    {
        public Guid Id { get; set; }
        public string FilePath { get; set; }
        public string Name { get; set; }
        public bool IsSelected { get; set; }
        public int FileType { get; set; }
        public string VideoPreviewImagePath { get; set; }
        public FileActionEnum FileAction { get; set; }
    }
}
