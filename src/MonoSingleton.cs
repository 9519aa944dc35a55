using UnityEngine;

/// <summary>
/// 单例基类: 第一次用到时在场景里找; 场景重载销毁了旧的以后, 再用到时重新找
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // 被销毁的对象 == null, 所以重载后会重新查找
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
