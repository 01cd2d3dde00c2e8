// Stand-in for Unity Game Framework's resource-update and web-request event args: Game Framework is served by
// no registry.
using GameFramework.Event;

namespace UnityGameFramework.Runtime
{
    public sealed class ResourceUpdateStartEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceUpdateStartEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string Name { get; set; }
        public string DownloadPath { get; set; }
        public string DownloadUri { get; set; }
        public int CurrentLength { get; set; }
        public int ZipLength { get; set; }
        public int RetryCount { get; set; }
    }

    public sealed class ResourceUpdateChangedEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceUpdateChangedEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string Name { get; set; }
        public string DownloadPath { get; set; }
        public string DownloadUri { get; set; }
        public int CurrentLength { get; set; }
        public int ZipLength { get; set; }
    }

    public sealed class ResourceUpdateSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceUpdateSuccessEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string Name { get; set; }
        public string DownloadPath { get; set; }
        public string DownloadUri { get; set; }
        public int Length { get; set; }
        public int ZipLength { get; set; }
    }

    public sealed class ResourceUpdateFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceUpdateFailureEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string Name { get; set; }
        public string DownloadUri { get; set; }
        public int RetryCount { get; set; }
        public int TotalRetryCount { get; set; }
        public string ErrorMessage { get; set; }
    }

    public sealed class WebRequestSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestSuccessEventArgs).GetHashCode();
        private readonly byte[] m_WebResponseBytes;

        public WebRequestSuccessEventArgs(byte[] webResponseBytes)
        {
            m_WebResponseBytes = webResponseBytes;
        }

        public override int Id { get { return EventId; } }
        public int SerialId { get; set; }
        public string WebRequestUri { get; set; }
        public object UserData { get; set; }

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }
    }

    public sealed class WebRequestFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestFailureEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public int SerialId { get; set; }
        public string WebRequestUri { get; set; }
        public string ErrorMessage { get; set; }
        public object UserData { get; set; }
    }
}
