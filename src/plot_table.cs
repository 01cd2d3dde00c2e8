/*
 * Row type for plot_table, with every field an int. plot_tableSerialize holds rows in
 * mplot_tables, and InitDataBase copies them into a cleared Data.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class plot_table : TableData
{
	public int Id;
	public int plot_id;
	public int plot_type;
	public int plot_unlock_way;
	public int plot_unlock_conditions;
	public int plot_unlock__isRedEnvelope;
}


public class plot_tableSerialize : TableDataBase
{
	public override void InitDataBase()
	{
		Data.Clear();
		foreach (var i in mplot_tables)
		{
			Data.Add(i);
		}
	}

    public List<plot_table> mplot_tables = new List<plot_table>();
}
