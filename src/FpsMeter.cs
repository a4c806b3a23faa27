using UnityEngine;
using Facebook;
public class FpsMeter : MonoBehaviour
{
    public UILabel nLabel;
    public float updateInterval = 0.5f;
    private float accum = 0; 
    private int frames = 0; 
    private float timeleft;
    public bool Enable = false;
    void Start()
    {
        // Starts from the state SetEnable stored, the Inspector value when none is stored.
        Enable = PlayerPrefs.GetInt("FpsMeter", Enable ? 1 : 0) == 1;
        if (VersionManager.isTestingVersion())
        {
            Enable = true;
        }
        // Hidden unless this is a testing build; the alpha is also zeroed so the label stays
        // invisible.
        nLabel.enabled = Enable;
        if (!Enable)
        {
            nLabel.color = new Color(nLabel.color.r, nLabel.color.g, nLabel.color.b, 0);
        }
        timeleft = updateInterval;
    }

    void Update()
    {
        if (Enable)
        {
            timeleft -= Time.deltaTime;
            // Adds the instantaneous rate for this frame, scaled by timeScale; the shown value is
            // the mean of these rates, not frames divided by elapsed time.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
            // Interval ended - update GUI text and start new interval 
            if (timeleft <= 0.0)
            {
                // display two fractional digits (f2 format) 
                nLabel.text = (accum / frames).ToString("f2");


                // Thresholds: 40 and above is green, 24 up to 40 is yellow, below 24 is red.
                if (accum / frames >= 40)
                {
                    nLabel.color = Color.green;
                }
                else if (accum / frames >= 24)
                {
                    nLabel.color = Color.yellow;
                }
                else if (accum / frames < 24)
                {
                    nLabel.color = Color.red;
                }
                timeleft = updateInterval;
                accum = 0;
                frames = 0;
            }
        }
       

    }

	public void SetEnable() {
        print("sad");
		Enable = !Enable;
		// Stores the new state under "FpsMeter"; Start reads it on the next launch.
		PlayerPrefs.SetInt("FpsMeter", Enable ? 1 : 0);
        nLabel.enabled = Enable;
	}
}
