/// <summary>
/// Declares window identifiers, modal behaviours, window types and the None name constant. Every
/// WindowID value is explicit, so each window keeps its integer.
/// </summary>
public enum WindowID
{
    NotifyWindow = 0,
    FightMainWindow = 1,
    BagSystemWindow = 2,
    ActorInterfaceWindow = 3,
    MallInterfaceWindow = 4,
    CheckPointRewardWindow = 5,
    CheckPointFinishWindow = 6,
    CheckPointStartWindow = 7,
    CheckPointStopWindow = 8,
    RestartWindow = 9,
    GameMainWindow = 10,
    CheckPointWindow = 11,
    PropTipsWindow = 12,
    AdvanceWindow = 13,
    ChartsWindow = 14
}

public enum WindowModal
{
    DoNothing = 0,
    HideOther = 1
}

public static class WindowName
{
    public const string None = "None";
}

public enum WindowType
{
    Fixed = 0,
    Normal = 1,
    Pop = 2
}
