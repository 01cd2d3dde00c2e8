// Stand-in for Unity Game Framework's resource-update and web-request event args: served by no registry.
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    // Gives each event type T its own EventId.
    public abstract class GameEventArgs<T> : GameEventArgs
    {
        public static readonly int EventId = typeof(T).GetHashCode();
        public override int Id { get { return EventId; } }
    }

    public sealed class ResourceUpdateStartEventArgs : GameEventArgs<ResourceUpdateStartEventArgs>
    {
        public string Name { get; set; }
    }

    public sealed class ResourceUpdateChangedEventArgs : GameEventArgs<ResourceUpdateChangedEventArgs>
    {
        public string Name { get; set; }
        public int CurrentLength { get; set; }
    }

    public sealed class ResourceUpdateSuccessEventArgs : GameEventArgs<ResourceUpdateSuccessEventArgs>
    {
        public string Name { get; set; }
        public int ZipLength { get; set; }
    }

    public sealed class ResourceUpdateFailureEventArgs : GameEventArgs<ResourceUpdateFailureEventArgs>
    {
        public string Name { get; set; }
        public string DownloadUri { get; set; }
        public int RetryCount { get; set; }
        public int TotalRetryCount { get; set; }
        public string ErrorMessage { get; set; }
    }

    public sealed class WebRequestSuccessEventArgs : GameEventArgs<WebRequestSuccessEventArgs>
    {
        internal byte[] m_WebResponseBytes;

        public object UserData { get; set; }

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }
    }

    public sealed class WebRequestFailureEventArgs : GameEventArgs<WebRequestFailureEventArgs>
    {
        /// <summary>
        /// Only the user data is carried here; Game Framework's failure args also hold the serial
        /// id, the address and the error message.
        /// </summary>
        public object UserData { get; set; }
    }
}
