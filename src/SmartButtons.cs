/*
 * Marks a Button as selected by setting Selected and tinting its image yellow, or white when
 * deselected. Press lets code run the button's click listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmartButtons : MonoBehaviour
{
    public bool Selected;
    [HideInInspector]public Button button;

    private void Start()
    {
        button = GetComponent<Button>();
    }

    public void SelectBtn(bool ON)
    {
        // SelectBtn can be called before Start has cached the Button, so it fetches the component
        // on demand.
        if(button == null)
        {
            button = GetComponent<Button>();
        }

        if (ON)
        {
            Selected = true;
            button.image.color = Color.yellow;
        }
        else
        {
            Selected = false;
            button.image.color = Color.white;

        }
    }

    public void Press()
    {
        button.onClick.Invoke();
    }

}
