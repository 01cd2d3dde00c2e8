/*
 * Loads every config table named by TableID. StartLoad requests each table's JSON, and each
 * callback deserializes it with LitJson into the type named id plus "Serialize", initializes it
 * and stores it by id. A countdown of pending callbacks sets IsReady when the last one arrives,
 * whether that table loaded or not.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 配置表管理：每个 TableID 对应一个 JSON 文件，读入对应的 [name]Serialize 类。
/// </summary>
public class TableMgr : SingletonCS<TableMgr>, PreloadInterFace
{
    private Dictionary<TableID, TableDataBase> m_Tables = new Dictionary<TableID, TableDataBase>();
    private int m_LoadCount;

    public bool IsReady { get; private set; }

    public void StartLoad()
    {
        IsReady = false;
        m_Tables.Clear();
        TableID[] ids = (TableID[])Enum.GetValues(typeof(TableID));
        // Set before any request, so a callback that runs at once still counts down from the full
        // total.
        m_LoadCount = ids.Length;
        foreach (TableID id in ids)
        {
            ResourceManager.Load(AssetUtility.GetTableAsset(id.ToString()), obj =>
            {
                TextAsset textAsset = obj as TextAsset;
                if (textAsset != null)
                {
                    TableDataBase table = (TableDataBase)JsonMapper.ToObject(textAsset.text, Type.GetType(id + "Serialize"));
                    table.InitDataBase();
                    m_Tables[id] = table;
                }
                m_LoadCount--;
                // With an empty TableID enum, no callback runs and IsReady stays false.
                if (m_LoadCount <= 0)
                {
                    IsReady = true;
                }
            });
        }
    }

    public TableDataBase GetTableData(TableID id)
    {
        TableDataBase table;
        m_Tables.TryGetValue(id, out table);
        return table;
    }
}
