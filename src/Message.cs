/*
 * Shows a timed speech bubble that tracks a world transform on screen. Show picks the background
 * sprite, stores the target, raises the animator's "Show" flag and schedules Hide after duration
 * seconds. While showing is set, Update moves the bubble each frame. Hide lowers the flag and
 * calls GameManager.AddRemoveMessage with false, and two seconds later Destruir clears showing and
 * destroys the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    public const int encontre = 12, soloUna = 13, noPlata = 14, SinVida = 15;//TextDatabase.CharacterMessages lines: house bought, only one house, no money, not enough health
    public Text textUI;
    public Animator anim;
    public float duration;
    [HideInInspector] public bool showing;
    Transform Position;
    [HideInInspector] public int CharacterID;
    [HideInInspector] public int Priority;
    public Sprite[] Backgrounds;
    public Image Background;


    void Start()
    {
        // A zero or negative inspector value is replaced with five seconds.
        if (duration <= 0) duration = 5;
    }

    void Update()
    {
        if (showing)
        {
            // The offset is 12% of screen height, computed with integer arithmetic: on a
            // 1080-pixel screen, 12*1080/100 = 129 pixels above the target's screen point.
            float offsetPosY = 12 * Screen.height / 100;
            var pos = Camera.main.WorldToScreenPoint(Position.position);

            Vector3 newPos = new Vector3(pos.x, pos.y + offsetPosY, pos.z);

            transform.position = newPos;

            // Index 0 makes this the first sibling, so it is drawn behind the other siblings.
            transform.SetSiblingIndex(0);
        }
    }

    public void Show(string txt, Transform pos, Msj.BackgroundType type)
    {
        switch (type)
        {
            case Msj.BackgroundType.Normal:
                Background.sprite = Backgrounds[0];
                break;
            case Msj.BackgroundType.Think:
                Background.sprite = Backgrounds[1];
                break;
            case Msj.BackgroundType.Shout:
                Background.sprite = Backgrounds[2];
                break;
            default:
                break;
        }

        showing = true;

        Position = pos;


        anim.SetBool("Show", true);

        textUI.text = txt;

        Invoke("Hide", duration);


    }

    public void Hide()
    {
        anim.SetBool("Show", false);

        GameManager.instance.AddRemoveMessage(this, false);


        // The two-second wait lets the animator play its hide transition before the object is
        // destroyed.
        Invoke("Destruir", 2);
    }

    void Destruir()
    {
        showing = false;
        Destroy(gameObject);

    }
}
