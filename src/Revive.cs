using UnityEngine;
using DG.Tweening;
using FMODUnity;

//This script is for reviving a player if he/she run out of energy

public class Revive : MonoBehaviour
{
    /// <summary>
    /// This field hides the inherited Behaviour.enabled; it only locks the revive prompt and
    /// doesn't switch the component on or off.
    /// </summary>
    bool enabled = false;
    private int cost = 50;//This is the amount of health the player (target player) will lose to revive the other player.
    private Stats OtherPlayer;
    BoxCollider col;
    bool isRevived;

    // Start is called before the first frame update
    void Start()
    {
        // A 3x3x3 trigger is added at runtime to detect the other player.
        col = gameObject.AddComponent<BoxCollider>();
        col.isTrigger = true;
        col.size = new Vector3(3, 3, 3);//Sets a size.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);//2D stuff.
    }

    // Update is called once per frame
    void Update()//2D stuff and input
    {
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
        // Action is called on every press; it does nothing until the controlled player is in
        // range.
        if (Input.GetButtonDown("Action") || Input.GetButtonDown("Return"))
        {
            Action();
        }
    }
    private void OnTriggerStay(Collider other)//When it stays onto him (when detects the other player).
    {
        if (other.CompareTag("Player"))
        {
            // Skips while the prompt is locked, after revival, and for this object's own collider.
            if (!enabled && !isRevived && other.gameObject.GetInstanceID() != gameObject.GetInstanceID())
            {
                OtherPlayer = other.GetComponent<Stats>();

                // Owning SpaceSuitU[3] halves the cost with integer division: 50 becomes 25.
                bool isSpaceOwned = UpgradesManager.instance.SpaceSuitU[3].Owned;
                int space = 1;
                if (isSpaceOwned)
                {
                    space = 2;
                }
                else
                {
                    space = 1;
                }

                // Only the player currently controlled can revive; the prompt is shown once and
                // stays locked until that player leaves.
                if (OtherPlayer.character.ID == GameManager.instance.targetChar.ID)
                {

                    enabled = true;//Locks it so it will stay off


                    GameManager.instance.Indicator.LoadInfoRevive("Revive",
                        "Health cost", cost/space, "Revive");

                    GameManager.instance.Indicator.Show(this.transform.position, this.gameObject);
                }
                else
                {
                    GameManager.instance.Indicator.Hide();
                }
            }
        }
    }
    private void OnTriggerExit(Collider other)//If the other player leaves...
    {

        if (other.CompareTag("Player"))
        {
            // OtherPlayer is cleared only if the leaving player is the one stored.
            if (other.GetComponent<Stats>() == OtherPlayer)
            {
                OtherPlayer = null;
            }
            if (enabled)
            {
                enabled = false;//It unlocks it
                GameManager.instance.Indicator.Hide();
            }
        }
    }
    public void Action()//To revive this player
    {
        if (!isRevived)
        {
            if (OtherPlayer != null)
            {
                if (OtherPlayer.character != null && OtherPlayer.character.ID == GameManager.instance.targetChar.ID)
                {

                    bool isSpaceOwned = UpgradesManager.instance.SpaceSuitU[3].Owned;
                    int space = 1;
                    if (isSpaceOwned)
                    {
                        space = 2;
                    }
                    else
                    {
                        space = 1;
                    }

                    // Health must be strictly above the cost, e.g. with the suit 25 health is not
                    // enough and 26 is.
                    if (OtherPlayer.health > cost / space)//First it will see if the other has enough health to pay for the other player
                    {
                        isRevived = true;
                        // The trigger and prompt are removed before reviving so the prompt can't
                        // reappear.
                        Destroy(col);
                        enabled = false;
                        GameManager.instance.Indicator.Hide();
                        OtherPlayer.ChangeHealth(-(cost / space));//The other player pays with his health
                        GetComponent<Character>().enabled = true;//Here it enables all the stuff the player needs
                        GetComponent<Character>().rotations.enabled = true;
                        GetComponent<Stats>().Revive();
                        // The revived player rejoins Players, which Home compares against when
                        // checking if the family is inside.
                        GameManager.instance.Players.Add(this.gameObject);
                        // The script removes itself, so a revive happens only once.
                        Destroy(this);
                    }
                    else
                    {
                        GameManager.instance.targetChar.SaySomething(TextDatabase.instance.CharacterMessages[Message.SinVida]);//Just a message.
                    }
                }
            }
        }
    }
}
