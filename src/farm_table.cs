/*
 * Row type for farm_table, where farm_averageReward and farm_superDouble are strings, not numbers.
 * farm_tableSerialize keeps rows in mfarm_tables, and InitDataBase empties Data and re-adds them
 * in list order.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class farm_table : TableData
{
	public int Id;
	public string farm_name;
	public int farm_type;
	public int farm_feed_num;
	public int farm_feed_time;
	public int farm_bestRedEnvelope;
	public int farm_reap_GetExp;
	public string farm_averageReward;
	public string farm_superDouble;
	public string farm_name2;
}


public class farm_tableSerialize : TableDataBase
{
	public override void InitDataBase()
	{
		Data.Clear();
		foreach (var i in mfarm_tables)
		{
			Data.Add(i);
		}
	}

    public List<farm_table> mfarm_tables = new List<farm_table>();
}
