using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves right along local x at Speed per second and removes itself within 10 units of End.
/// </summary>
public class TimingObj : MonoBehaviour {

    [HideInInspector]
    public float Speed;
    [HideInInspector]
    public Transform End;
    [HideInInspector]
    public TimingCheck minigame;
    private Image image;
    public Sprite OffIMG;
    // Use this for initialization
    void Start() {
        image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update() {
        if (Speed > 0)
        {
            Vector3 aux = new Vector3(transform.localPosition.x + (Speed * Time.deltaTime), transform.localPosition.y, transform.localPosition.z);
            transform.localPosition = aux;
            if (Vector3.Distance(transform.position, End.position) < 10f)
            {
                // Speed is zeroed first so the removal cannot run again.
                Speed = 0f;
                RemoveObj();
            }
        }

    }

    public void ChangeImage()
    {
        image.sprite = OffIMG;
        image.color = Color.red;
    }

    public void RemoveObj()
    {
        // It leaves the list before being destroyed so GetNearestObj never returns a destroyed
        // object.
        minigame.Objs.Remove(this);
        Destroy(gameObject);
    }

}
