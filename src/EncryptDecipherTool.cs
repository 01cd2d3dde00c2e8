/// <summary>
/// 解密服务器返回的数据
/// </summary>
public static class EncryptDecipherTool
{
    /// <summary>
    /// Returns GameUtility.Decrypt's result for data unchanged.
    /// </summary>
    public static string Decipher(string id, string data)
    {
        return GameUtility.Decrypt(data);
    }
}
