/// <summary>
/// Contract exposing a read-only IsReady flag and a StartLoad method.
/// </summary>
public interface PreloadInterFace
{
    bool IsReady
    {
        get;
    }

    void StartLoad();
}
