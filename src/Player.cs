/*
 * Keeps one static PlayerData, created on first use of Player, that holds a serializable version
 * number.
 */
using System;

public static class Player
{
    public static PlayerData data = new PlayerData();
}

[Serializable]
public class PlayerData
{
    public int version;
}
