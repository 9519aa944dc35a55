// Replaces iBoxDB.LocalServer, the embedded database that DateBase opens (NuGet here serves no
// version of it). Own small code written from the callers, with only what they use: records are
// kept per table by their key field, the whole database is written to a JSON file in the root
// folder on every change and read back when the database opens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace iBoxDB.LocalServer
{
    /// <summary>
    /// 数据库: 根目录下的一个文件, 由编号区分
    /// </summary>
    public class DB
    {
        static string root = "";

        string path;
        DatabaseConfig config = new DatabaseConfig();

        //设置数据库文件所在的目录
        public static void Root(string folder)
        {
            Directory.CreateDirectory(folder);
            root = folder;
        }

        public DB(long number)
        {
            path = Path.Combine(root, "db" + number + ".json");
        }

        public DatabaseConfig GetConfig()
        {
            return config;
        }

        //打开数据库, 读回已保存的记录
        public AutoBox Open()
        {
            return new AutoBox(path, config.keys);
        }
    }

    /// <summary>
    /// 表的配置: 表名和主键字段
    /// </summary>
    public class DatabaseConfig
    {
        internal Dictionary<string, string> keys = new Dictionary<string, string>();

        public void EnsureTable<T>(string table, string key)
        {
            keys[table] = key;
        }
    }

    /// <summary>
    /// 读写记录; 每次修改都写回文件
    /// </summary>
    public class AutoBox
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { WriteIndented = true };

        string path;
        Dictionary<string, string> keys;

        // 表名 -> (主键 -> 记录)
        JsonObject data;

        internal AutoBox(string path, Dictionary<string, string> keys)
        {
            this.path = path;
            this.keys = new Dictionary<string, string>(keys);

            data = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        }

        //插入一条记录; 主键已存在时返回 false
        public bool Insert<V>(string table, V record)
        {
            JsonObject stored = Table(table);
            JsonObject obj = JsonSerializer.SerializeToNode(record, options).AsObject();
            string key = KeyText(obj[keys[table]]);

            if (key == null || stored.ContainsKey(key))
            {
                return false;
            }
            stored[key] = obj;
            Save();
            return true;
        }

        //按主键替换记录; 主键没有保存过时返回 false
        public bool Update<V>(string table, params V[] records)
        {
            JsonObject stored = Table(table);
            foreach (V record in records)
            {
                JsonObject obj = JsonSerializer.SerializeToNode(record, options).AsObject();
                string key = KeyText(obj[keys[table]]);
                if (key == null || !stored.ContainsKey(key))
                {
                    return false;
                }
                stored[key] = obj;
            }
            Save();
            return true;
        }

        //按主键读出记录的副本, 没有则返回 null
        public V SelectKey<V>(string table, object key) where V : class
        {
            JsonObject stored = Table(table);
            string text = KeyText(JsonSerializer.SerializeToNode(key, options));

            JsonNode record;
            if (text == null || !stored.TryGetPropertyValue(text, out record))
            {
                return null;
            }
            return record.Deserialize<V>(options);
        }

        JsonObject Table(string table)
        {
            JsonObject stored = data[table] as JsonObject;
            if (stored == null)
            {
                stored = new JsonObject();
                data[table] = stored;
            }
            return stored;
        }

        //主键的文字: 字符串就是它本身, 其他类型用 JSON
        static string KeyText(JsonNode key)
        {
            if (key == null)
            {
                return null;
            }
            if (key.GetValueKind() == JsonValueKind.String)
            {
                return key.GetValue<string>();
            }
            return key.ToJsonString();
        }

        //整个数据库写回文件
        void Save()
        {
            File.WriteAllText(path, data.ToJsonString(fileOptions));
        }
    }
}
