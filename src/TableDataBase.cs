using System.Collections.Generic;

/// <summary>
/// 一张配置表：InitDataBase 把各表自己的行列表放进 Data。
/// </summary>
public abstract class TableDataBase
{
    public List<TableData> Data = new List<TableData>();

    public abstract void InitDataBase();
}
