using UnityEngine;
using UnityEngine.UI;

//Toast for achievements and warnings, hidden after Duration seconds
public class GeneralMsj : MonoBehaviour
{
    public GameObject Panel;
    public Text Text;
    public Image Icon;
    public float Duration = 3f;

    public void Show(string text, Sprite icon)
    {
        Text.text = text;
        Icon.sprite = icon;
        Icon.gameObject.SetActive(icon != null);
        Panel.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", Duration);
    }

    public void ShowWarning(string text)
    {
        Show(text, null);
    }

    void Hide()
    {
        Panel.SetActive(false);
    }
}
