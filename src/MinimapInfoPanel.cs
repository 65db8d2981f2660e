/*
 * Fills a fixed legend of fourteen image and text pairs once, in Start. Each text gets a label and
 * each image gets a sprite loaded by path from Resources, and most images also get a tint. The
 * Work and School tints come from Task.GetTaskColor, while the rest use fixed colours written
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapInfoPanel : MonoBehaviour
{

    //Img items
    public Image Item1Img;
    public Image Item2Img;
    public Image Item3Img;
    public Image Item4Img;
    public Image Item5Img;
    public Image Item6Img;
    public Image Item7Img;
    public Image Item8Img;
    public Image Item9Img;
    public Image Item10Img;
    public Image Item11Img;
    public Image Item12Img;
    public Image Item13Img;
    public Image Item14Img;


    //TXt items
    public Text Item1Txt;
    public Text Item2Txt;
    public Text Item3Txt;
    public Text Item4Txt;
    public Text Item5Txt;
    public Text Item6Txt;
    public Text Item7Txt;
    public Text Item8Txt;
    public Text Item9Txt;
    public Text Item10Txt;
    public Text Item11Txt;
    public Text Item12Txt;
    public Text Item13Txt;
    public Text Item14Txt;

    private void Start() 
    {
        // A Task instance is created only so that GetTaskColor can be called on it.
        Task task = new Task();


        Item1Txt.text = "Player";
        Item2Txt.text = "Characters";
        Item3Txt.text = "Baby";
        Item4Txt.text = "Home";
        Item5Txt.text = "Work";
        Item6Txt.text = "School";
        Item7Txt.text = "Car";
        Item8Txt.text = "Cafe";
        Item9Txt.text = "Gym";
        Item10Txt.text = "Food Store";
        Item11Txt.text = "Food Cart";
        Item12Txt.text = "Daycare";
        Item13Txt.text = "Car Dealer";
        Item14Txt.text = "Pharmacy";


        // Resources.Load paths are relative to a Resources folder and have no file extension. If
        // no sprite exists at a path, the call returns null and the image is left without a
        // sprite.
        Item1Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/Player");
        Item2Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/character");
        Item3Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/baby");
        Item3Img.color = Color.magenta;

        Item4Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/home");
        Item4Img.color = Color.white;

        Item5Img.sprite = Resources.Load<Sprite>("Icons/TaskIcons/Work");
        Item5Img.color = task.GetTaskColor(Task.TaskType.Work);

        Item6Img.sprite = Resources.Load<Sprite>("Icons/TaskIcons/School");
        Item6Img.color = task.GetTaskColor(Task.TaskType.School);


        // The Player, Characters and Car images get no colour here, so they keep the colour the
        // Image already had.
        Item7Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/car");

        Item8Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/cafe");
        // Color32 channels are bytes from 0 to 255, so an alpha of 255 is fully opaque.
        Item8Img.color = new Color32(183, 0, 255, 255);

        Item9Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/gym");
        Item9Img.color = new Color32(93, 255, 189, 255);

        Item10Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/cart");
        Item10Img.color = Color.cyan;

        Item11Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/foodcart");
        Item11Img.color = Color.white;

        Item12Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/daycare");
        Item12Img.color = Color.magenta;


        Item13Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/wrench");
        Item13Img.color = Color.yellow;

        Item14Img.sprite = Resources.Load<Sprite>("Icons/ObjIcons/pharmacy");
        Item14Img.color = new Color32(135, 255, 255, 255);

    }
}
