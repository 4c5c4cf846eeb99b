/*
 * Turns this object to face one of a fixed set of named scene objects, turning only about the
 * vertical axis. setTarget picks the target by index into targetName, and Update then re-aims
 * every frame while a target is set.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public Transform target;
    private string[] targetName = {"",
        "bg3d",
        "bg_Sprite0",
        "bg_Sprite1",
        "bg_Sprite2",
        "bg_Sprite3",
        "bg_Sprite4",
        "bg_Sprite5",
        "bg_Sprite6",
        "bg_Sprite7",
        "Sprite0",
        "Sprite1",
        "Sprite2",
        "Sprite3",
        "Sprite4",
        "Sprite5",
        "Sprite6",
        "Sprite7",
        "Sprite8",
        "Sprite9" };

	// Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            Vector3 targetPosition = target.transform.position;
            // Using this object's own height makes LookAt yaw only; a target 3 units above still
            // gives a level heading.
            targetPosition.y = transform.position.y;
            transform.LookAt(targetPosition);
        }
    }

    /// <summary>
    /// n runs from 1 to 19 and picks the object named at targetName[n]; 0 clears the target so
    /// Update stops turning.
    /// </summary>
    public void setTarget(int n)
    {
        if (n != 0)
        {
            target = GameObject.Find(targetName[n]).GetComponent<Transform>();
        }
        else
        {
            target = null;
        }
    }
}
