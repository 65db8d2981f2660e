using UnityEngine;

//Loading screen: after loading it waits for a press, then the session begins (GameManager.AwakeSession)
public class LevelLoader : MonoBehaviour
{
    #region singleton
    public static LevelLoader instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    #endregion

    public GameObject Loading;
    public GameObject Holder;
    public Animator LSAnimator;
    bool waiting;

    public void PressToPlay()
    {
        waiting = true;
    }

    void Update()
    {
        if (waiting && (Input.GetButtonDown("Action") || Input.GetButtonDown("Boost") || Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0)))
        {
            waiting = false;
            //Runs on the GameManager: BeginSession destroys this object
            GameManager.instance.StartCoroutine(GameManager.instance.AwakeSession());
        }
    }
}
