/*
 * Tints a button's background and icon together: true applies SelectedColor to both images and
 * false applies NonSelectedColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class PjBTN : MonoBehaviour
{
    public Color SelectedColor;
    public Color NonSelectedColor;

    public Image BtnIMG;
    public Image IconImage;

    public void ChangeColor(bool Selected)
    {
        if (Selected)
        {
            BtnIMG.color = SelectedColor;
            IconImage.color = SelectedColor;
            return;
        }
        BtnIMG.color = NonSelectedColor;
        IconImage.color = NonSelectedColor;
    }
}
