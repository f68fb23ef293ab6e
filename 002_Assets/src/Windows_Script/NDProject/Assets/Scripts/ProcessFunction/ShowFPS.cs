using UnityEngine;

public class ShowFPS : MonoBehaviour {
	float updateInterval = 0.5f;
	float accum = 0; // FPS accumulated over the interval
	int frames = 0; // Frames drawn over the interval
	float timeleft; // Left time for current interval

	UILabel _lblFPS;
	// Use this for initialization
	void Start () {
        // Keeps the counter across scene loads.
        DontDestroyOnLoad(gameObject);

		_lblFPS = UnityUtil.Find(transform, "Anchor-TopRight/lblFPS").GetComponent<UILabel>();
		timeleft = updateInterval;
	}
	
	// Update is called once per frame
	void Update () {
		// FPS calculation
		timeleft -= Time.deltaTime;
		// Sums timeScale / deltaTime for each frame, and the average is shown every 0.5 s. For
		// example, 30 frames of 1/60 s at timeScale 1 give 60.00, while timeScale 0 gives 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		if( timeleft <= 0 )
		{
			_lblFPS.text = "" + (accum/frames).ToString ("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
