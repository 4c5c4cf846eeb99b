/*
 * Drives a frame-counted day cycle: time climbs 0.001 per frame, and each time it passes 1, days
 * toggles between 0 and 1, which sets the sun's tilt; weeks separately spins a dial.
 */
using UnityEngine;
using CoreSystem;

public class DayTimerHandler : ComponentsBase {
	public float time;
	public int days;
	public float weeks;
	[SerializeField]
	private RectTransform m_week;

	[SerializeField]
	private GameObject m_Sun;

	void Start() {
	}
	
	void Update() {
		time += 0.001f;
		if(time > 1) {
			time = 0;
			days++;
			if(days > 1) days = 0;
		}

		if(days == 0) {
			m_Sun.transform.localEulerAngles = new Vector3(80, 0, 0);
		}
		else {
			m_Sun.transform.localEulerAngles = new Vector3(10, 0, 0);
		}

		weeks += 0.1f;
		// Wraps after 360 degrees, which takes about 3600 frames at 0.1 per frame.
		if(weeks > 360) weeks = 0;
		Vector3 tmp = m_week.localEulerAngles;
		tmp.z = weeks;
		m_week.localEulerAngles = tmp;
	}
}
