/*
 * Row type for the cash_config table. cash_configSerialize keeps rows in mcash_configs, which
 * DataManager reads, and InitDataBase clears Data before copying every row in, so repeated calls
 * never duplicate them.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class cash_config : TableData
{
	public int Id;
	public double cash_num;
	public double cash_need;
	public int extra_type;
	public int extra_num;
	public int check;
	public int cash_times;
	public int is_new;
}


public class cash_configSerialize : TableDataBase
{
	public override void InitDataBase()
	{
		Data.Clear();
		foreach (var i in mcash_configs)
		{
			Data.Add(i);
		}
	}

    public List<cash_config> mcash_configs = new List<cash_config>();
}
