/*
 * Pairs a display name with the video filter type it selects.
 */
using CommonLib.Enums;
using System;

namespace BoothCenter.Entities
{
    [Serializable]
    public class VideoFilterModel
    {
        public string Name { get; set; }

        public VideoFilterTypeEnum VideoFilterType { get; set; }
    }
}
