/*
 * Loads the "shops" prefab from Resources on Awake and spawns it at this object's position,
 * unrotated, as a child of it.
 */
using UnityEngine;

public class bg3dPrefabs : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        GameObject go = (GameObject)Resources.Load("shops");
        GameObject game_object = Instantiate(go, this.transform.position, Quaternion.identity);
        game_object.transform.parent = this.transform;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
