/*
 * Spawns _count copies of a flag prefab under this object, giving each its index, the system or
 * normal flag setting and an index label.
 */
using AvgSystem;
using UnityEngine;
using UnityEngine.UI;

public class DebugFlagInputSetControl : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefab;

    [SerializeField]
    private int _count;

    [SerializeField]
    private bool _sysflag;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CreatePrefabs()
    {
        // Children are named #0, #1 and so on, and each one must carry a DebugSystemFlag
        // component.
        for (int i = 0; i < _count; i++)
        {
            var obj = Instantiate(_prefab);
            obj.transform.parent = this.transform;

            obj.name = "#" + i;
            obj.GetComponent<DebugSystemFlag>().index = i;
            obj.GetComponent<DebugSystemFlag>().isSystem = _sysflag;

            // The Index label is optional; copies without it are still configured.
            var label = obj.transform.Find("Index");
            if (label != null)
            {
                label.GetComponent<Text>().text = i.ToString();
            }
        }
    }

}
