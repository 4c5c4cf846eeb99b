/*
 * Rebuilds its children as one prefab copy per file matching _files under
 * Application.dataPath/_directory, searched recursively, each named after its file without the
 * extension.
 */
using System.IO;
using AvgSystem;
using UnityEngine;
using UnityEngine.UI;

public class DebugFlagSetControl : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefab;

    [SerializeField]
    private string _directory = "GameBundles/advEvents";

    [SerializeField]
    private string _files = "*.bytes";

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
        // Deletes the existing children from last to first with DestroyImmediate, so indices stay
        // valid during the loop and the old entries are gone before new ones are added.
        for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(gameObject.transform.GetChild(i).gameObject);
        }

        var path = Application.dataPath + "/" + _directory;
        // Directory.GetFiles throws if the folder does not exist.
        var filePath = Directory.GetFiles(path, _files, SearchOption.AllDirectories);

        Debug.Log("filePath= " + filePath.Length);
        foreach (var f in filePath)
        {
            var obj = Instantiate(_prefab);
            obj.transform.parent = this.transform;
            obj.name = Path.GetFileNameWithoutExtension(f);

            // The Label child is optional; its text shows the file name.
            var label = obj.transform.Find("Label");
            if (label != null)
            {
                label.GetComponent<Text>().text = obj.name;
            }
        }
    }
}
