/*
 * Row type for task_table, with task_title as the only string field. InitDataBase rebuilds Data
 * from mtask_tables, clearing it first.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class task_table : TableData
{
	public int Id;
	public string task_title;
	public int task_num;
	public int task_reward_type;
	public int task_reward_num;
	public int task_activeValue;
}


public class task_tableSerialize : TableDataBase
{
	public override void InitDataBase()
	{
		Data.Clear();
		foreach (var i in mtask_tables)
		{
			Data.Add(i);
		}
	}

    public List<task_table> mtask_tables = new List<task_table>();
}
