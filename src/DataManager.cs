/*
 * Holds the parsed config tables and saves and loads the player's data. InitData pulls each table
 * object from TableMgr, casts it to its matching Serialize type and keeps that object's row list,
 * so the lists here are the same lists TableMgr holds. SavePlayerData and LoadPlayerData write and
 * read Player.data with BinaryFormatter, using one file under persistentDataPath whose name comes
 * from GameUtility.Encrypt("PlayerData").
 */
using System.Collections.Generic;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DataManager : SingletonCS<DataManager>
{
    /// <summary>
    /// 所有的配置数据
    /// </summary>

    public List<cash_config> cashConfigData;
    public List<farm_feed_table> farmFeedeedTableData;
    public List<farm_table> farmTableData;
    public List<level_table> levelTableData;
    public List<luckyDraw_table> luckyDrawTableData;
    public List<plot_table> plotTableData;
    public List<task_active_reward_table> taskActiveRewardTableData;
    public List<task_table> taskTableData;

    public void SavePlayerData()
    {
        using (FileStream stream = new FileStream(Application.persistentDataPath + "/" + GameUtility.Encrypt("PlayerData") + ".bin", FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The version is raised before serializing, so the stored copy carries the new number.
            Player.data.version++;
            formatter.Serialize(stream, Player.data);
        }
    }

    public void LoadPlayerData()
    {
        // Must match the path built in SavePlayerData, or the save would not be found.
        var path = Application.persistentDataPath + "/" + GameUtility.Encrypt("PlayerData") + ".bin";
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // OpenOrCreate creates a missing file with zero length, which is the case the catch
            // below turns into a fresh PlayerData.
            using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                Player.data = bf.Deserialize(stream) as PlayerData;
                stream.Dispose();
            }
        }
        // Only a new, empty save starts afresh; an unreadable one throws and is kept, so no later save writes over it.
        catch (System.Exception) when (new FileInfo(path).Length == 0)
        {
            Player.data = new PlayerData();
        }
    }

    //加载所有配置数据
    public void InitData()
    {
        // Each cast must match the table's Serialize type; otherwise an InvalidCastException stops
        // the remaining tables from loading.
        cashConfigData = ((cash_configSerialize)(TableMgr.Instance.GetTableData(TableID.cash_config))).mcash_configs;
        farmFeedeedTableData = ((farm_feed_tableSerialize)(TableMgr.Instance.GetTableData(TableID.farm_feed_table))).mfarm_feed_tables;
        farmTableData = ((farm_tableSerialize)(TableMgr.Instance.GetTableData(TableID.farm_table))).mfarm_tables;
        levelTableData= ((level_tableSerialize)(TableMgr.Instance.GetTableData(TableID.level_table))).mlevel_tables;
        luckyDrawTableData = ((luckyDraw_tableSerialize)(TableMgr.Instance.GetTableData(TableID.luckyDraw_table))).mluckyDraw_tables;
        plotTableData = ((plot_tableSerialize)(TableMgr.Instance.GetTableData(TableID.plot_table))).mplot_tables;
        taskActiveRewardTableData = ((task_active_reward_tableSerialize)(TableMgr.Instance.GetTableData(TableID.task_active_reward_table))).mtask_active_reward_tables;
        taskTableData = ((task_tableSerialize)(TableMgr.Instance.GetTableData(TableID.task_table))).mtask_tables;
    }
}
