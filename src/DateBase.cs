/*
 * Awake opens database 1 under the persistent data path with a "dates" table keyed on Name and
 * stores it in the static db. It then inserts each Date read from the dates JSON.
 */
using UnityEngine;
using iBoxDB.LocalServer;
using LitJson;

/// <summary>
/// 数据仓库: RunWithEveryWhere 添加并跨场景保留. 存档放在 persistentDataPath,
/// 默认值来自 Resources/dates.json, 只插入还没保存过的, 已有的进度不会被重置.
/// </summary>
public class DateBase : MonoBehaviour
{
    public static AutoBox db;

    //一条数据: Name 是主键
    public class Date
    {
        public string Name;
        public int Int;
        public bool Bool;
        public string String;
    }

    void Awake()
    {
        DB.Root(Application.persistentDataPath);
        DB server = new DB(1);
        server.GetConfig().EnsureTable<Date>("dates", "Name");
        db = server.Open();

        //默认值
        TextAsset defaults = Resources.Load("dates") as TextAsset;
        // LitJson fills each Date's fields from the matching keys of each array element.
        Date[] dates = JsonMapper.ToObject<Date[]>(defaults.text);
        foreach (Date date in dates)
        {
            db.Insert("dates", date);
        }
    }
}
