/*
 * Plays the named AudioController clip either once when the object starts or on every pointer
 * click, depending on the chosen type.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PlaySound : MonoBehaviour,IPointerClickHandler  {

    public string audioName;
    public enum Type
    {
        start,click
    }
    public Type type=Type.click;

	void Start () {

        if (type == Type.start)
        {
            AudioController.Play(audioName);
        }
	}

    public void OnPointerClick(PointerEventData eventData)
    {

        if (type == Type.click)
        {
            AudioController.Play(audioName);
        }
    }
}
