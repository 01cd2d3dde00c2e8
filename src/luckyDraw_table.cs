/*
 * Row type for luckyDraw_table, with luckydraw_reward_num stored as a string and luckydraw_proba
 * as an int. InitDataBase clears Data, then adds each row of mluckyDraw_tables in order.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class luckyDraw_table : TableData
{
	public int Id;
	public int luckydraw_reward_type;
	public string luckydraw_reward_des;
	public string luckydraw_reward_num;
	public int luckydraw_proba;
	public int luckydraw_num;
}


public class luckyDraw_tableSerialize : TableDataBase
{
	public override void InitDataBase()
	{
		Data.Clear();
		foreach (var i in mluckyDraw_tables)
		{
			Data.Add(i);
		}
	}

    public List<luckyDraw_table> mluckyDraw_tables = new List<luckyDraw_table>();
}
