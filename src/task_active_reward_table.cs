/*
 * Row type for task_active_reward_table, whose fields are all ints. InitDataBase clears Data and
 * fills it from mtask_active_reward_tables, so Data mirrors that list.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class task_active_reward_table : TableData
{
	public int Id;
	public int task_active_target;
	public int task_active_reward_type;
	public int task_active_reward_num;
}


public class task_active_reward_tableSerialize : TableDataBase
{
	public override void InitDataBase()
	{
		Data.Clear();
		foreach (var i in mtask_active_reward_tables)
		{
			Data.Add(i);
		}
	}

    public List<task_active_reward_table> mtask_active_reward_tables = new List<task_active_reward_table>();
}
