/*
 * Data holder for a server version, app version range and download link.
 */
using UnityEngine;

class VersionInfoSelf
{
    public string serVersion;//服务端版本
    public string minAppVersion;
    public string maxAppVersion;
    public string des;
    public string downloadUrl;
}
