using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NPC : MonoBehaviour
{
    //Workers, bartenders, car seller
    int ID;//This is for the messages (so both people can talk without the previous talking to the target player)
    Animator anim;
    List<Msj> DatabaseList = new List<Msj>();
    public int AnimationID;
    public bool canTalk;
    public int MsjChance = 15;
    public enum Type {Office,Gym,Bar,Bus}
    public Type type;//This is to know which list of messages the npc uses
    public bool Override;//If you want the NPC to say stuff outside it's own list of messages, set this to true
    public List<Msj> OverrideList = new List<Msj>();//This is it's new list

    /// <summary>
    /// Type picks the message list once here; Override can replace it at talk time.
    /// </summary>
    void Start()
    {
        anim = GetComponent<Animator>();//For Idle animations
        switch (type)
        {
            case Type.Office : DatabaseList = TextDatabase.instance.NpcOfficeMessages; break;
            case Type.Gym : DatabaseList = TextDatabase.instance.NpcGymMessages; break;
            case Type.Bar: DatabaseList = TextDatabase.instance.NpcBarMessages; break;
            case Type.Bus: DatabaseList = TextDatabase.instance.NpcBusStopMessages; break;
        }
        anim.SetInteger("ID", AnimationID);
        float T = Random.Range(1f, 3.5f);//It will start at a different time than others, so they don't say stuff at same timewise
        InvokeRepeating("CheckDistance",T,4);//Will see if it's close to talk
    }
    /// <summary>
    /// ID is requested on the first check rather than in Start; 0 or below means not yet assigned.
    /// </summary>
    void CheckDistance()
    {
        if(ID <= 0)//Only at first, and onward it will be fixed
        {
            ID = GameManager.instance.GetNPCID();
        }
        float Dist = Vector3.Distance(this.transform.position, GameManager.instance.target.position);

       // Random.Range with ints excludes 100, so MsjChance is a percent per 4-second check, e.g.
       // 15 gives 15%.
       if(Dist < 2.5f && canTalk && Random.Range(0, 100) < MsjChance)
        {
            SaySomething();
        }

       // The Animator runs only within 5 units of the target, so distant NPCs don't animate.
       if (Dist < 5)
        {
            anim.enabled = true;
        }
        else
        {
            anim.enabled = false;
        }
    }
    public void SaySomething()
    {
        if (Override && OverrideList.Count > 0)//Firstly will see if there is an overriden list, as that list will have priority over the others
        {
            Msj T = TextDatabase.instance.RandomMSJ(OverrideList);//Will take a random one from it
            GameManager.instance.SpawnMessage(T.Texto, transform, ID, T.Prioridad, T.backgroundType);//This message will show up on top of the npc
        }
        else if (DatabaseList.Count > 0)//Else, it will search on the database
        {
            Msj T = TextDatabase.instance.RandomMSJ(DatabaseList);//Same process as above
            GameManager.instance.SpawnMessage(T.Texto, transform, ID, T.Prioridad, T.backgroundType);
        }
    }
}
