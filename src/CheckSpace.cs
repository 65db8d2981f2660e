using UnityEngine;

//On the SpaceChecker prefab: is this spot free for the car, no solid collider (on GameManager.layerMask) inside its box?
public class CheckSpace : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 1f);//GameManager.CallCar leaves it behind
    }

    public bool Check()
    {
        Vector3 pos, half;
        Box(GetComponent<BoxCollider>(), out pos, out half);
        int mask = GameManager.instance.layerMask.value;
        if (mask == 0) mask = ~0;//Everything when unset
        foreach (Collider col in FindObjectsOfType<Collider>())
        {
            Vector3 c, h;
            if (col.gameObject == gameObject || col.isTrigger || !col.enabled || (mask & (1 << col.gameObject.layer)) == 0 || !Box(col, out c, out h)) continue;
            Vector3 d = c - pos;
            if (Mathf.Abs(d.x) < half.x + h.x && Mathf.Abs(d.y) < half.y + h.y && Mathf.Abs(d.z) < half.z + h.z) return false;
        }
        return true;
    }

    //World centre and half size of a box or sphere collider (axis-aligned)
    static bool Box(Collider col, out Vector3 center, out Vector3 half)
    {
        Vector3 s = col.transform.localScale;
        for (Transform p = col.transform.parent; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
        s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        BoxCollider b = col as BoxCollider;
        SphereCollider sp = col as SphereCollider;
        center = col.transform.position;
        half = Vector3.zero;
        if (b != null)
        {
            center += Vector3.Scale(b.center, s);
            half = Vector3.Scale(b.size, s) / 2;
        }
        else if (sp != null)
        {
            center += Vector3.Scale(sp.center, s);
            float r = sp.radius * Mathf.Max(s.x, s.y, s.z);
            half = new Vector3(r, r, r);
        }
        return b != null || sp != null;
    }
}
