/*
 * Specializes a Prism pub/sub event to a payload of type T.
 */
using Prism.Events;

namespace Event
{
    public class BaseEvent<T> : PubSubEvent<T>
    {
    }
}
