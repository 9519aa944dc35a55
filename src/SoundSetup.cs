/*
 * Links the music and sound toggles to the "Music" and "SFX" AudioController categories and stores
 * each choice as a bool in the "dates" table. Start first restores both toggles and volumes from
 * the stored values, then registers the click handlers, which read the toggle state and apply and
 * save it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSetup : MonoBehaviour {

    public Toggle musicToggle;
    public Toggle soundToggle;
	void Start () {

        InitSound();

        EventTriggerListener.Get(musicToggle.gameObject).onClick = OnMusicChanged;
        EventTriggerListener.Get(soundToggle.gameObject).onClick = OnSoundChanged;
    }
	
    public void OnMusicChanged(GameObject go)
    {
        Toggle toggle = go.GetComponent<Toggle>();

        // The bool is mapped to 1 or 0 so the case picks full volume or mute, and the saved flag
        // is kept equal to it.
        switch (toggle.isOn?1:0)
        {
            case 1:
                AudioController.SetCategoryVolume("Music", 1);
                DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date[]
                {
                new DateBase.Date(){Name="music",Bool=true }
                });
                break;
            case 0:
                AudioController.SetCategoryVolume("Music", 0);
                DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date[]
                {
                new DateBase.Date(){Name="music",Bool=false }
                });
                break;
        }
        }
    public void OnSoundChanged(GameObject go)
    {
        Toggle toggle = go.GetComponent<Toggle>();

        switch (toggle.isOn ? 1 : 0)
        {
            case 1:
                AudioController.SetCategoryVolume("SFX", 1);
                // Sound effects are saved under the key "audio", the same key InitSound reads
                // back.
                DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date[]
                {
                new DateBase.Date(){Name="audio",Bool=true }
                });
                break;
            case 0:
                AudioController.SetCategoryVolume("SFX", 0);
                DateBase.db.Update<DateBase.Date>("dates", new DateBase.Date[]
                {
                new DateBase.Date(){Name="audio",Bool=false }
                });
                break;
        }
    }

    void InitSound()
    {
        // Each stored flag sets both the toggle and the category volume, so the UI and the volume
        // agree before any click.
        bool isMusicOn= DateBase.db.SelectKey<DateBase.Date>("dates","music").Bool;

        if (isMusicOn)
        {
            musicToggle.isOn = true;
            AudioController.SetCategoryVolume("Music", 1);
        }
        else
        {
            musicToggle.isOn = false;
            AudioController.SetCategoryVolume("Music", 0);
        }

        bool isSoundOn = DateBase.db.SelectKey<DateBase.Date>("dates", "audio").Bool;

        if (isSoundOn)
        {
            soundToggle.isOn = true;
            AudioController.SetCategoryVolume("SFX", 1);
        }
        else
        {
            soundToggle.isOn = false;
            AudioController.SetCategoryVolume("SFX", 0);
        }
    }
}
