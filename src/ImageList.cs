using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//An image of a minigame screen that RandomElements changes to one of its sprites at random
public class ImageList : MonoBehaviour
{
    public List<Sprite> Images = new List<Sprite>();
    private Image image;

    public void ChangeImage()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        image.sprite = Images[Random.Range(0, Images.Count)];
    }
}
