using UnityEngine;

public class ScriptedMessage : MonoBehaviour
{
    public GameObject prefab;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Every Left Control press spawns a new prefab half a unit above this object.
        if(Input.GetKeyDown(KeyCode.LeftControl))
        {
            Vector3 pos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
            Instantiate(prefab, pos, Quaternion.identity);
        }
    }
}
