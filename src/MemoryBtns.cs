using UnityEngine;
using UnityEngine.UI;

//One button of the MemoryChallenge: lit or not, with the number of its place in the order
public class MemoryBtns : MonoBehaviour
{
    public int ID;
    public Image BtnImg;
    public Text Value;
    public Sprite On;
    public Sprite Off;

    public void ChangeButton(bool on)
    {
        if (on)
        {
            BtnImg.sprite = On;
        }
        else
        {
            BtnImg.sprite = Off;
        }
    }

    public void SetValue(int value)
    {
        Value.text = value.ToString();
    }

    //Back to a blank button: off and no number
    public void GameStart()
    {
        ChangeButton(false);
        Value.text = "";
    }
}
