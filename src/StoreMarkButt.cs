/*
 * Opens a fixed web address in the system browser when MarkClick runs.
 */
using UnityEngine;

public class StoreMarkButt : MonoBehaviour {

    public void MarkClick()
    {
        Application.OpenURL( "https://files.example/d/placeholder" );
    }
}
