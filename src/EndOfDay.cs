using UnityEngine;

//Panel shown at midnight (GameManager.TimeStep) and hidden at one
public class EndOfDay : MonoBehaviour
{
    public GameObject Panel;

    public void Show()
    {
        Panel.SetActive(true);
    }

    public void Hide()
    {
        Panel.SetActive(false);
    }
}
