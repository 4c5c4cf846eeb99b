using UnityEngine;

public class SimpleMoveSlider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {
        RectTransform rt = GetComponent<RectTransform>();
        Vector2 vec = rt.anchoredPosition;
        // Moves one unit per frame and wraps at 31, so x cycles 0 to 30.
        vec.x++;
        if (vec.x >= 31f)
        {
            vec.x = 0f;
        }

        rt.anchoredPosition = vec;
    }
}
