/// <summary>
/// 资源路径
/// </summary>
public static class AssetUtility
{
    /// <summary>
    /// The name is inserted as is: GetConfig("Game") gives Assets/Configs/Game.txt.
    /// </summary>
    public static string GetConfig(string assetName)
    {
        return string.Format("Assets/Configs/{0}.txt", assetName);
    }

    public static string GetMusicAsset(string assetName)
    {
        return string.Format("Assets/Music/{0}.mp3", assetName);
    }

    /// <summary>
    /// TableMgr passes TableID names here, so each JSON file must match its enum member's name.
    /// </summary>
    public static string GetTableAsset(string assetName)
    {
        return string.Format("Assets/Tables/{0}.json", assetName);
    }
}
