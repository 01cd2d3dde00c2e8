/*
 * Row type for level_table, with lv_exp as a double. InitDataBase replaces Data's contents with
 * the rows of mlevel_tables.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class level_table : TableData
{
	public int Id;
	public double lv_exp;
}


public class level_tableSerialize : TableDataBase
{
	public override void InitDataBase()
	{
		Data.Clear();
		foreach (var i in mlevel_tables)
		{
			Data.Add(i);
		}
	}

    public List<level_table> mlevel_tables = new List<level_table>();
}
