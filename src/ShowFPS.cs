/*
 * Caps the frame rate at 60 on Awake and keeps a running frames-per-second figure in m_FPS,
 * recomputed from real time.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{

	float m_LastUpdateShowTime = 0f;    //上一次更新帧率的时间;  

	float m_UpdateShowDeltaTime = 0.01f;//更新帧率的时间间隔;  
	int m_FrameUpdate = 0;	//帧数;  
	float m_FPS = 0;    //帧率

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
    void Start() {
		m_LastUpdateShowTime = Time.realtimeSinceStartup;
	}

	void Update() {
		m_FrameUpdate++;

		if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime) {
			// Frames counted divided by elapsed real seconds: 3 frames over 0.012 s gives 250.
			m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
			m_FrameUpdate = 0;
			m_LastUpdateShowTime = Time.realtimeSinceStartup; 
		}
	}
}
