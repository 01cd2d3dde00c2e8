/*
 * Row type for farm_feed_table, with farm_feed_diam and farm_feed_redEnvelope held as strings.
 * InitDataBase rebuilds Data from mfarm_feed_tables, clearing it first so a second call leaves one
 * copy of each row.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class farm_feed_table : TableData
{
	public int Id;
	public int farm_feed_num;
	public string farm_feed_diam;
	public string farm_feed_redEnvelope;
	public int farm_feed_totalnum;
}


public class farm_feed_tableSerialize : TableDataBase
{
	public override void InitDataBase()
	{
		Data.Clear();
		foreach (var i in mfarm_feed_tables)
		{
			Data.Add(i);
		}
	}

    public List<farm_feed_table> mfarm_feed_tables = new List<farm_feed_table>();
}
