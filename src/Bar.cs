using UnityEngine;
using UnityEngine.UI;

//A bar (health, hunger, work...): the Fill image is scaled on x to value / max
public class Bar : MonoBehaviour
{
    public Image Fill;

    public bool Showing
    {
        get { return gameObject.activeInHierarchy; }
    }

    public void ChangeBar(float value, float max)
    {
        float fill = 0;
        if (max > 0)
        {
            fill = value / max;
        }
        Fill.transform.localScale = new Vector3(Mathf.Clamp(fill, 0, 1), 1, 1);
    }
}
