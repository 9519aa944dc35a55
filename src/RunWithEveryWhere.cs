/*
 * Keeps one persistent root object that survives scene loads and owns the data store and audio
 * controller. Awake marks it persistent, then either removes this copy or creates whichever of the
 * two is missing beneath it.
 */
using UnityEngine;

//确保以下实例跨场景运动
public class RunWithEveryWhere : MonoBehaviour {


    /// <summary>
    /// Prefab cloned only when no AudioController exists yet.
    /// </summary>
    public Transform theAudioController;

    DateBase dataBase;

    AudioController audioController;

	// Use this for initialization
	void Awake () {
        DontDestroyOnLoad(transform.gameObject);
        dataBase = FindObjectOfType<DateBase>();
        audioController = FindObjectOfType<AudioController>();


        // If both already exist, such as under a root kept from an earlier scene, this copy
        // removes itself so only one set remains.
        if (dataBase != null && audioController != null)
        {
            Destroy(this.gameObject);
        }
        else {
            InitDataBase();
            InitAudioController();
        }


    }

    //初始化数据仓库
    void InitDataBase()
    {
        DateBase go = FindObjectOfType<DateBase>();

        if (go == null)
        {
            GameObject goB = new GameObject("DataBase"); 
            goB.AddComponent<DateBase>();
            // Parenting under the persistent root carries this object across scene loads too.
            goB.transform.parent = transform;
        }
    }

    //初始化声音
    void InitAudioController()
    {
        AudioController go = FindObjectOfType<AudioController>();

        if (go == null)
        {
            Transform ac=Instantiate(theAudioController);
            ac.parent = transform;                
        }
    }

}
