using UnityEngine;
using DG.Tweening;

public class UiScalePopUp : MonoBehaviour
{

    public float duration = 1.3f;
    public Ease easeType;

    // Start is called before the first frame update
    void Start()
    {
        // From() animates from zero up to the scale set in the editor.
        transform.DOScale(Vector3.zero,duration).From().SetEase(easeType);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
