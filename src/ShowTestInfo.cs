/*
 * Shows the frame rate in a text field by counting frames over half-second windows of real time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTestInfo : MonoBehaviour {

    private const float fpsMeasurePeriod = 0.5f;
    private const string display = "{0} FPS";
    public Text info;
    private int m_FpsAccumulator = 0;
    private float m_FpsNextPeriod = 0;
    private int m_CurrentFps;
    void Start()
    {
        m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
    }

    void Update()
    {
        m_FpsAccumulator++;
        if (Time.realtimeSinceStartup > m_FpsNextPeriod)
        {
            // Divides the frames in the window by 0.5; for example, 30 frames give 60 FPS. The
            // next deadline advances by a fixed step rather than from the current time.
            m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
            m_FpsAccumulator = 0;
            m_FpsNextPeriod += fpsMeasurePeriod;
            info.text = string.Format(display, m_CurrentFps);
        }
    }
}
