/*
 * Hides the placeholder Text when the event system selects this field, and shows it again only
 * when FieldFocusLost is called from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EditFieldPref : MonoBehaviour, ISelectHandler {
    InputField inputField;
    public Text placeH;//placeholder
    public Text txt;
    // Use this for initialization
    void Start() {
        inputField = GetComponent<InputField>();
    }

    /// <summary>
    /// Needs an EventSystem in the scene to be raised; the placeholder then stays hidden until
    /// FieldFocusLost runs.
    /// </summary>
    public void OnSelect(BaseEventData eventData) {
        PlaceHolderSetActive(false);
    }

    void PlaceHolderSetActive(bool active) {
        if (active)
            placeH.gameObject.SetActive(true);
        else
            placeH.gameObject.SetActive(false);
    }

    void SetTextColor(int r, int g, int b, int a) {
        txt.color = new Color(r, g, b, a);
    }

    void SetFieldBackColor(int r, int g, int b, int a) {
        GetComponent<Image>().color = new Color(r, g, b, a);
    }

    //при смене инпута на инпут
    public void FieldFocusLost() {
        PlaceHolderSetActive(true);
    }
}
