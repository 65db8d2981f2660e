using UnityEngine;
using UnityEngine.UI;

//The sign over what the member in focus can use: title, description, price and button; Action() uses it
public class ActionIndicator : MonoBehaviour
{
    public GameObject Panel;
    public Text Title;
    public Text Description;
    public Text Price;
    public Text Button;
    GameObject obj;

    public void LoadInfo(string title, string description, int price, string button)
    {
        Title.text = title;
        Description.text = description;
        Price.text = "";
        if (price > 0)
        {
            Price.text = "$" + price;
        }
        Button.text = button;
    }

    public void LoadInfoRevive(string title, string description, int price, string button)
    {
        LoadInfo(title, description, 0, button);
        Price.text = "-" + price + " health";
    }

    public void Show(Vector3 pos, GameObject target)
    {
        obj = target;
        Panel.SetActive(true);
        float offsetPosY = 12 * Screen.height / 100;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
        Panel.transform.position = new Vector3(screenPos.x, screenPos.y + offsetPosY, screenPos.z);
    }

    public void Hide()
    {
        obj = null;
        Panel.SetActive(false);
    }

    public void Action()
    {
        if (obj != null)
        {
            obj.SendMessage("Action");
        }
    }
}
