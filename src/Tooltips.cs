/*
 * Shows a panel with a given title and description at a screen position; Hide only deactivates the
 * panel and leaves the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltips : MonoBehaviour{

    public Text title;
    public Text description;
    public GameObject Panel;

    public void Show(string Title, string Description, Vector3 pos){
        Panel.SetActive(true);

        transform.position = pos;
        title.text = Title;
        description.text = Description;
    }

    public void Hide(){
        Panel.SetActive(false);
    }

}
