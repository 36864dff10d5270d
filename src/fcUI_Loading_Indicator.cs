using UnityEngine;

/// <summary>
/// Busy indicator shown while a request is pending. The object that carries it is active only while
/// it shows; without one in the scene an empty one is made on first use and kept across scenes.
/// A time above 0 hides it after that many seconds, and with close_connection the battle
/// connection is then closed as timed out. A time of 0 waits for Hide.
/// </summary>
public class fcUI_Loading_Indicator : MonoBehaviour
{
	private static fcUI_Loading_Indicator _instance = null;

	private bool _is_playing = false;
	private float _remain_time = 0f;
	private bool _is_close_connection = false;

	public static fcUI_Loading_Indicator GetInst()
	{
		if (_instance == null)
			_instance = FindObjectOfType<fcUI_Loading_Indicator>();

		if (_instance == null)
		{
			GameObject go = new GameObject("fcUI_Loading_Indicator");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<fcUI_Loading_Indicator>();
			go.SetActive(false);
		}
		return _instance;
	}

	public void Show(float time, bool close_connection = false)
	{
		_is_playing = true;
		_remain_time = time;
		_is_close_connection = close_connection;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		_is_playing = false;
		_remain_time = 0f;
		gameObject.SetActive(false);
	}

	public bool IsPlaying()
	{
		return _is_playing;
	}

	private void Update()
	{
		if (_is_playing == false || _remain_time <= 0f)
			return;

		_remain_time -= Time.deltaTime;
		if (_remain_time > 0f)
			return;

		bool is_close_connection = _is_close_connection;
		Hide();
		if (is_close_connection)
			fcSingleton<fcNetManager>.Instance.NetClose(fcE_NET_CLOSE_TYPE.IndicatorTimeOut, fcE_NET_TYPE.Battle);
	}
}
