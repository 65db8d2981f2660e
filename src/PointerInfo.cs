/*
 * Shows a tooltip while the pointer is over this UI element and hides it when the pointer leaves.
 * Start looks up the shared Tooltips component once, and also looks up an Upgrade using the type
 * and order fields. IsUpgrade decides whether the tooltip text comes from that upgrade or from
 * Title and Description.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerInfo : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string Title;
    

    public string Description;

    public bool IsUpgrade;
    public Upgrade.Type type; public Upgrade.Order order;


    Tooltips tooltip;

    Upgrade upgrade;

    void Start()
    {
        tooltip = GameManager.instance.gameObject.GetComponentInChildren<Tooltips>();

        // The lookup runs even when IsUpgrade is false. Its result is read on pointer enter only
        // when IsUpgrade is set.
        upgrade = UpgradesManager.instance.SearchUpgrade(type, order);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!IsUpgrade)
        {
            tooltip.Show(Title, Description, transform.position);
        }
        else
        {
            tooltip.Show(upgrade.Name, upgrade.Description, transform.position);
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.Hide();
    }
}
