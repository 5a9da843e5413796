using System;
using System.Collections.Generic;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using Prism.Events;

namespace CommonLib.Helpers
{
    /// <summary>
    /// Publishes the bus messages on the calling thread. Payload keys: "value" becomes the
    /// entity's Value, "eventmodel" its EventModel; adjustments also carry "id", "filetype" and
    /// "deviceindex". A missing key leaves the default.
    /// </summary>
    public static class EventAggregatorExtendHelper
    {
        private static void Publish(IEventAggregator eventAggregator, ActionEnum action, string message, object entity)
        {
            eventAggregator.GetEvent<global::Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity
            {
                Action = action,
                Message = message,
                Entity = entity
            });
        }

        private static object Get(Dictionary<string, object> param, string key)
        {
            return param != null && param.TryGetValue(key, out var value) ? value : null;
        }

        public static void PublishEvent(this IEventAggregator eventAggregator, EventEnum action, Dictionary<string, object> param = null)
        {
            Publish(eventAggregator, ActionEnum.Event, action.ToString(), new EventEntity
            {
                EventAction = action,
                Value = Convert.ToInt32(Get(param, "value")),
                EventModel = Get(param, "eventmodel")
            });
        }

        public static void PublishVideoEvent(this IEventAggregator eventAggregator, VideoEnum action, object deviceModel = null)
        {
            Publish(eventAggregator, ActionEnum.Video, action.ToString(), new VideoEntity
            {
                VideoAction = action,
                DeviceModel = deviceModel
            });
        }

        public static void PublishAdjustmentEvent(this IEventAggregator eventAggregator, AdjustmentEnum action, Dictionary<string, object> param = null)
        {
            Publish(eventAggregator, ActionEnum.Adjustment, action.ToString(), new AdjustmentEntity
            {
                AdjustmentAction = action,
                Value = Convert.ToDouble(Get(param, "value")),
                Id = Get(param, "id") is Guid id ? id : Guid.Empty,
                FileType = Get(param, "filetype") is FileTypeEnum fileType ? fileType : FileTypeEnum.None,
                DeviceIndex = Convert.ToInt32(Get(param, "deviceindex"))
            });
        }

        public static void PublishFileEvent(this IEventAggregator eventAggregator, FileActionEnum action, FileTypeEnum type, FileEntity file)
        {
            file.FileAction = action;
            file.FileType = (int)type;
            Publish(eventAggregator, ActionEnum.File, action.ToString(), file);
        }
    }
}
