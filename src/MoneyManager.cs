using UnityEngine;

//The family's money; every change is shown through GameManager.ChangeMoney
public class MoneyManager : MonoBehaviour
{
    #region singleton
    public static MoneyManager instance;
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

    public int Money = 2000;//GameManager.ReferenceMoney

    void Start()
    {
        Invoke("LateStart", 0.1f);//after GameManager.Start has its HUD
    }

    void LateStart()
    {
        GameManager.instance.ChangeMoney(Money, 0, true);
    }

    public void AddMoney(int value)
    {
        Money += value;
        GameManager.instance.ChangeMoney(Money, value, true);
    }

    public void SubtractMoney(int value)
    {
        Money -= value;
        GameManager.instance.ChangeMoney(Money, value, false);
    }
}
