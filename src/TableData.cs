using System;

/// <summary>
/// 配置表一行数据的基类
/// </summary>
[Serializable]
public class TableData
{
}
