/// <summary>
/// Forwards to GameUtility.MD5Encrypt and returns its result unchanged.
/// </summary>
public static class MD5
{
    public static string Encrypt(string content)
    {
        return GameUtility.MD5Encrypt(content);
    }
}
