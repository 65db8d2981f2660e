using System.Collections.Generic;
using UnityEngine;

public class RandomElements : MonoBehaviour
{
    public List<ImageList> ImageToChange = new List<ImageList>();


    public void On()
    {
        // The first change comes after 1 s, then one every 2 s until Off cancels all of them.
        InvokeRepeating("Change", 1f, 2f);
    }

    public void Off()
    {
        CancelInvoke("Change");
    }

    void Change()
    {
        foreach (ImageList src in ImageToChange)
        {
            src.ChangeImage();
        }
    }
}
