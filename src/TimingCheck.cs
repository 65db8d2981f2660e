using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Objects spawn at StartPoint and slide toward EndPoint. A click judges the object nearest
/// SuccesPoint.
/// </summary>
public class TimingCheck : MonoBehaviour
{
    public Transform StartPoint;
    public Transform EndPoint;
    public Transform SuccesPoint;
    public float SuccesThreshold = 5f;
    public GameObject objPref;
    public List<TimingObj> Objs = new List<TimingObj>();
    [HideInInspector]
    public int delay = 100;
    public float reward = 3f;
    public int minSpeed = 150;
    public int maxSpeed = 200;
    public bool Playing;

    public Text text;

    private MiniGame game;
    private Animator anim;
    // Use this for initialization
    void Start()
    {
        game = GetComponent<MiniGame>();
        anim = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        if (Playing)
        {
            // delay counts physics steps. 40 to 89 steps at the default 0.02 s step is about 0.8
            // to 1.8 s between spawns.
            if (delay <= 0)
            {
                Spawn();
                delay = Random.Range(40, 90);
            }
            else
            {
                delay--;
            }
        }
    }

    void Update()
    {
        if (Input.GetButtonDown("Click"))
        {
            anim.SetTrigger("Click");
            if (Objs.Count > 0)
            {
                TimingObj aux = GetNearestObj();
                // The threshold is a world-space distance.
                if (Vector3.Distance(SuccesPoint.position, aux.transform.position) <= SuccesThreshold)
                {
                    aux.RemoveObj();
                    Success();
                }
                else
                {
                    // A missed object turns red and stops being a target, but keeps moving and
                    // still destroys itself at the end.
                    aux.ChangeImage();
                    Objs.Remove(aux);
                    Fail();
                }
            }
        }
    }

    public void Show()
    {
        Playing = true;
    }

    public void Hide()
    {
        Playing = false;
    }

    public void Success()
    {
        anim.SetTrigger("Success");
        game.Success(reward);
        StartCoroutine(ShowText("+" + reward + " Work experience"));
    }

    public void Fail()
    {
        game.Fail();
        anim.SetTrigger("Fail");
        StartCoroutine(ShowText("failed!"));
    }

    public IEnumerator ShowText(string msj)
    {
        text.gameObject.SetActive(true);
        text.text = msj;
        yield return new WaitForSeconds(0.5f);
        if (text.text == msj)
        {
            text.gameObject.SetActive(false);
        }
    }

    void Spawn()
    {
        GameObject aux = Instantiate(objPref, StartPoint.transform.position, Quaternion.identity);
        aux.transform.SetParent(StartPoint.transform);
        aux.SetActive(true);
        TimingObj obj = aux.GetComponent<TimingObj>();
        Objs.Add(obj);
        // The int overload gives minSpeed to maxSpeed - 1.
        obj.Speed = Random.Range(minSpeed, maxSpeed);
        obj.End = EndPoint;
        obj.minigame = this;
        obj.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
    }

    TimingObj GetNearestObj()
    {
        TimingObj aux = Objs[0];
        // Starts high so the first object checked becomes the nearest.
        float diference = 9999f;
        foreach (TimingObj src in Objs)
        {
            float aux2 = Vector3.Distance(src.transform.position, SuccesPoint.position);
            if (aux2 < diference)
            {
                aux = src;
                diference = aux2;
            }
        }
        return aux;

    }
}
