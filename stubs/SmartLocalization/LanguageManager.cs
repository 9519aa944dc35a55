// Replaces Smart Localization's LanguageManager (not served by NuGet here). Own small code written
// from the callers: it loads the current language's file, Resources/Localization/<language>.txt
// (key=value lines), through Resources.Load as a TextAsset and returns the text of a key.
// English until ChangeLanguage.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    /// <summary>
    /// 语言管理: 第一次用到 Instance 时新建, 跨场景保留; 被销毁后再用到时重新新建(英文)
    /// </summary>
    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager instance;

        Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LanguageManager>();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        //换语言, 例如 "en", "zh-CN"
        public void ChangeLanguage(string language)
        {
            TextAsset file = Resources.Load("Localization/" + language) as TextAsset;
            texts.Clear();
            foreach (string line in file.text.Split('\n'))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                {
                    texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
                }
            }
        }

        //取一个键的文字; 没有这个键时返回 null
        public string GetTextValue(string key)
        {
            string text;
            texts.TryGetValue(key, out text);
            return text;
        }
    }
}
