// Stands in for the audio toolkit's AudioController (a sound device can't be had here): a plain
// MonoBehaviour that keeps the category volumes and prints, with Debug.Log, each sound or music it
// is asked to play and each volume change.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 声音控制: 静态方法找到场景里的实例, 音量按分类存在实例上 (Play 用 "SFX", PlayMusic 用 "Music")
/// </summary>
public class AudioController : MonoBehaviour
{
    Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

    void Awake()
    {
        // 每个实例自己的音量表, 从预制体复制出来的不共用
        categoryVolumes = new Dictionary<string, float>();
    }

    //播放音效
    public static void Play(string audioID)
    {
        Debug.Log("[audio] play " + audioID + " (SFX " + Volume("SFX") + ")");
    }

    //播放音乐
    public static void PlayMusic(string audioID, Transform parentObj, float volume, float delay, float startTime)
    {
        Debug.Log("[audio] music " + audioID + " (Music " + Volume("Music") + ")");
    }

    //设置分类音量
    public static void SetCategoryVolume(string category, float volume)
    {
        AudioController ac = FindObjectOfType<AudioController>();
        if (ac != null)
        {
            ac.categoryVolumes[category] = volume;
        }
        Debug.Log("[audio] volume " + category + " " + volume.ToString(CultureInfo.InvariantCulture));
    }

    //分类音量, 没设置过是 1
    static string Volume(string category)
    {
        float volume = 1;
        AudioController ac = FindObjectOfType<AudioController>();
        if (ac != null && ac.categoryVolumes.ContainsKey(category))
        {
            volume = ac.categoryVolumes[category];
        }
        return volume.ToString(CultureInfo.InvariantCulture);
    }
}
