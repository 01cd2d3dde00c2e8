/// <summary>
/// Message kinds numbered 1 to 4; no member has the value 0.
/// </summary>
public enum WebMsgEnum
{
    Login = 1,
    Regist = 2,
    Gamelogic = 3,
    callBack = 4
}
