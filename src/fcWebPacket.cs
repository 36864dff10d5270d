/*
 * Sends game requests to a web server one at a time and routes each reply back into its packet
 * object. Callers pass an fcWebPacket to WebApi.Request. WebApi forwards it, or queues it while
 * the shared busy flag is set; Dispatch sends at most one queued packet per call and clears the
 * flag if no reply comes within a 10-second countdown. WebApiWWW relays each send to a
 * WebComponent whose coroutine builds the URL, body and headers, waits for the WWW reply, clears
 * the flag, and then either posts an error message or calls the packet's Deserialize and Update.
 * WebApi.Initialize must run before the first send, because it creates that component.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

//==================================================================================================
// Web API


public class WebApi : fcSingleton<WebApi>
{
	/// <summary>
	/// Set true by WebComponent.Request when a send starts. Cleared when its reply arrives, when
	/// the countdown in Dispatch runs out, or by Clear; while it is true, new packets are queued
	/// instead of sent.
	/// </summary>
	bool _is_send_web_packet = false;
	public bool p_is_send_web_packet
	{
		get { return _is_send_web_packet; }
		set
		{
			_is_send_web_packet = value;
		}
	}

	/// <summary>
	/// Seconds left before a pending send stops blocking the queue; set to 10 on each send and
	/// reduced in Dispatch.
	/// </summary>
	float _send_time = 0f; 
	
	/// <summary>
	/// Creates the component that WebApiWWW.Request forwards to, so this must run before any packet
	/// is sent.
	/// </summary>
	public void Initialize()		{	fcSingleton<WebApiWWW>.Instance.Initialize();	}

	/// <summary>
	/// Packets waiting to be sent, in arrival order, each paired with its show_loading flag.
	/// </summary>
	Queue<KeyValuePair<fcWebPacket, bool>> _packet_list = new Queue<KeyValuePair<fcWebPacket, bool>>();

	/// <summary>
	/// Drops every queued packet and resets the busy state, so the next Request is sent at once.
	/// </summary>
	public void Clear()
	{
		_packet_list.Clear();
		_send_time = 0f;
		_is_send_web_packet = false;
	}

	public void Request(fcWebPacket packet, bool show_loading = false)
	{
		// While fcNetManager reports the community connection down, a packet that requires it is
		// dropped, not queued; subclasses can set _check_community_connect to false to skip this
		// check.
		if (packet.p_check_community_connect == true)
		{
			if (fcSingleton<fcNetManager>.Instance.IsConnected(fcE_NET_TYPE.Community) == false)
			{
				return;
			}
		}


		_SendWebPacket(packet, show_loading);
	}

	//-------------------------------------------------------
	public void Dispatch()
	{
		// Runs before the countdown below, so a packet unblocked by the timeout in this call goes
		// out on the next Dispatch call, not this one.
		_SendWebPacket();

		fcSingleton<WebApiWWW>.Instance.Dispatch();

		// Fallback for when no reply clears the flag: the 10-second budget is counted down by
		// frame time, and when it reaches zero the queue is unblocked anyway.
		if (_send_time > 0f && _is_send_web_packet == true)
		{
			_send_time -= Time.deltaTime;
			if (_send_time <= 0f)
			{
				_is_send_web_packet = false;
			}
		}
	}

	//-------------------------------------------------------
	private void _SendWebPacket(fcWebPacket packet = null, bool show_loading = false)
	{
		// While a send is pending, a new packet is only queued, and a call without a packet (from
		// Dispatch) does nothing.
		if (_is_send_web_packet == true)
		{
			if (packet != null)
			{
				_packet_list.Enqueue(new KeyValuePair<fcWebPacket, bool>(packet, show_loading));
			}
		}
		else
		{
			if (packet != null)
			{
				// When idle but other packets are already waiting, the new one joins the back of
				// the queue so that order is kept; Dispatch sends the head later.
				if (_packet_list.Count > 0)
				{
					_packet_list.Enqueue(new KeyValuePair<fcWebPacket, bool>(packet, show_loading));
					return;
				}
			}
			else
			{
				// Called from Dispatch with no packet: the oldest queued entry, if any, becomes
				// the one to send.
				if (_packet_list.Count > 0)
				{
					KeyValuePair<fcWebPacket, bool> key_value = _packet_list.Dequeue();
					packet = key_value.Key;
					show_loading = key_value.Value;
				}
			}

			if (packet != null)
			{
				// Restarts the timeout; the busy flag itself is set inside WebComponent.Request.
				_send_time = 10f;
				fcSingleton<WebApiWWW>.Instance.Request(packet, show_loading);	
			}
		}
	}
}

//==================================================================================================
// Web API WWW

public class WebApiWWW : fcSingleton<WebApiWWW>
{
	private GameObject _wwwObject;
	private WebComponent _wwwComponent;

	public void Initialize()
	{
		// DontDestroyOnLoad keeps this object across scene loads, so request coroutines running on
		// its component are not cut off by a scene change.
		_wwwObject = new GameObject("WebApi");
		_wwwComponent = _wwwObject.AddComponent<WebComponent>();
		GameObject.DontDestroyOnLoad(_wwwObject);
	}

	public void Request(fcWebPacket packet, bool show_loading = true)
	{
		// _wwwComponent is only set by Initialize; before that it is null here.
		_wwwComponent.Request(packet, show_loading);
	}

	//-------------------------------------------------------
	public void Dispatch()
	{
	}
}

//==================================================================================================
// Web Component

public class WebComponent : MonoBehaviour
{
	/// <summary>
	/// Coroutine for one send: it builds the path, body and headers, checks token expiry, waits for
	/// the reply, and then posts a message, calls ErrorResponse, or runs Deserialize and Update on
	/// the packet.
	/// </summary>
	public System.Collections.IEnumerator request(fcWebPacket packet)
	{
		#region 조합
		Dictionary<string, string> headers = new Dictionary<string, string>();
		byte[] body = null;

		// header MAKING
		string path = packet.RequestPath;
		
		// GET sends its parameters in the query string with no body; all other methods send them
		// as a JSON body. Unity's WWW issues a POST whenever a body is supplied, so any other
		// method travels in the path: DELETE on base+path becomes base+path/action/DELETE.
		if (packet._method != fcWebPacket.MethodType.GET)
		{
			if (packet._method != fcWebPacket.MethodType.POST)
			{
				path += "/action/" + packet._method.ToString();
				packet._parameters.Add("original_action", packet._method.ToString());	// Security, 실제 요청이 인정받지 못하는 경우를 대비하여 추가
			}

			// Body MAKING
			string serailizedJson = Json.Serialize(packet._parameters);

			body = System.Text.Encoding.UTF8.GetBytes(serailizedJson);
			headers.Add("Content-Type", "application/json");
		}						 
		else
		{
			// An empty parameter set gives an empty query string, so no '?' is appended.
			if (string.IsNullOrEmpty(packet.QueryString) == false)
			{
				path += '?' + packet.QueryString;
			}
		}

		// 토큰 체크
		if (fcSingleton<fcTimer>.Instance.IsInit())
		{
			// If the current time is past the stored access-token expiry, nothing is sent: the
			// indicator is hidden and the game logs out. This check runs only once fcTimer is
			// initialized.
			DateTime now = fcSingleton<fcTimer>.Instance.Now();
			DateTime expire = fcSingleton<fcTimer>.Instance.MakeTime(fcPlayerInfo.Instance.p_account_access_token_expires_time, true);
			TimeSpan sub = now.Subtract(expire);
			if (sub.TotalSeconds > 0)
			{
				fcUI_Loading_Indicator.GetInst().Hide();
				fcGameManager.Instance.Logout();

				yield break;
			}
		}

		// Packets that don't override CreateAuthorizeParameter return null and add no headers;
		// each value is sent as its ToString text.
		Dictionary<string, object> data = packet.CreateAuthorizeParameter();
		if (null != data)
		{
			foreach (KeyValuePair<string, object> item in data)
			{
				headers.Add(item.Key, item.Value.ToString());
			}
		}
		#endregion


		WWW www = new WWW(path, body, headers);
		// Resumes once the request finishes, whether it succeeded or failed.
		yield return www;
		string error = www.error;
		string response = www.text;
		
		// Cleared before any handling, so code run from Deserialize, Update or the message
		// handlers can issue follow-up requests; the next queued packet goes out on the next
		// Dispatch.
		fcSingleton<WebApi>.Instance.p_is_send_web_packet = false;
		fcUI_Loading_Indicator.GetInst().Hide();

		if (string.IsNullOrEmpty(error) == false)
		{
			#region ERROR 처리
			// No response headers means no HTTP reply arrived. The packet may handle code 0
			// itself, and the cannot-connect message is shown only if its ErrorResponse returns
			// false.
			if (www.responseHeaders.Count <= 0)
			{
				if (packet.ErrorResponse(0) == false)
				{
					fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_NakAck(fcE_NAK_TYPE.WEB_CANNOT_CONNECT_SERVER, fcE_PROCESS_NAK_TYPE.ShowMessageBox, 0, string.Empty, string.Empty));
				}
			}
			else
			{
				// Otherwise the status code from the STATUS header is passed on as text, or "-1"
				// if it cannot be parsed.
				fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_NakAck(fcE_NAK_TYPE.WEB_ERROR_REQUET, fcE_PROCESS_NAK_TYPE.ShowMessageBox, 0, ParseResponseCode(www.responseHeaders["STATUS"]), string.Empty));
			}
			#endregion
		}
		else
		{
			if (string.IsNullOrEmpty(response) == false)
			{
				// The "next" token is stored before the error check, so replies that report an
				// error also update it.
				Dictionary<string, object> recvData = Json.Deserialize(response) as Dictionary<string, object>;
				packet.SetNextAccessToken(recvData);

				object error_code = null;
				// An "error" key marks the request as failed even though the HTTP call succeeded.
				if (recvData.TryGetValue("error", out error_code))
				{
					#region 처리 실패
					fcE_NAK_TYPE nak_type = fcE_NAK_TYPE.UNKNOWN;
					fcE_PROCESS_NAK_TYPE process_nak = fcE_PROCESS_NAK_TYPE.ShowMessageBox;

					int iErrorCode = 0;
					// A non-integer error code leaves iErrorCode at 0, marks the nak as
					// WEB_RESPONSE_EXCEPTION and skips the optional fields below.
					try		{	iErrorCode = System.Convert.ToInt32(error_code); }
					catch (System.Exception ex) {nak_type = fcE_NAK_TYPE.WEB_RESPONSE_EXCEPTION; }

					int param1 = 0;
					string param3 = string.Empty;

					if (nak_type != fcE_NAK_TYPE.WEB_RESPONSE_EXCEPTION)
					{
						// 정상 처리 실패 응답의 경우
						process_nak = fcWebPacket.ProcessNak(iErrorCode, ref nak_type);

						// An isquit value of 1 changes the handling to GameQuit; a missing or
						// unconvertible value leaves it as it is.
						object _isQuit = null;
						if (recvData.TryGetValue("isquit", out _isQuit))
						{
							int isQuit = 0;
							try {isQuit = System.Convert.ToInt32(_isQuit);} catch(System.Exception) {}
							if (isQuit == 1)
							{
								process_nak = fcE_PROCESS_NAK_TYPE.GameQuit;
							}
						}

						object _param1 = null;
						// param and strparam are optional; a missing or unconvertible value keeps
						// 0 or the empty string.
						if (recvData.TryGetValue("param", out _param1))
						{
							try		{param1 = System.Convert.ToInt32(_param1);}
							catch (System.Exception) {}
						}

						object _param3 = null;
						if (recvData.TryGetValue("strparam", out _param3))
						{
							try {	param3 = System.Convert.ToString(_param3);} catch (System.Exception ex) {}
						}
					}

					// Unlike the no-header case, the return value is ignored here and the nak
					// message is always posted.
					packet.ErrorResponse(iErrorCode);
					fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_NakAck(nak_type, process_nak, param1, param3, string.Empty));
					#endregion
				}
				else
				{
					#region 성공
					object data_value = null;
					// Deserialize and Update run only when a non-null "data" entry exists; if that
					// entry is not a JSON object, Deserialize receives null.
					if (recvData.TryGetValue("data", out data_value))
					{
						if (data_value != null)
						{
							var _data = data_value as Dictionary<string, object>;
							packet.Deserialize(_data);

							packet.Update();
						}
					}
					#endregion
				}
			}
		}

		
	}

	//-------------------------------------------------------------
	public void Request(fcWebPacket packet, bool show_loading)
	{
		// 전송중이라면 전송 실패 응답이 날아올때까지 기다렸다가 보냄
		fcSingleton<WebApi>.Instance.p_is_send_web_packet = true;
		// The busy flag set just above makes WebApi queue any packet requested before this
		// packet's reply arrives.
		packet._show_loading = show_loading;
		
		if (show_loading == true)
		{
			fcUI_Loading_Indicator.GetInst().Show(5f, false);	
		}
		
		// StartCoroutine runs request up to its first yield at once, so path building, the token
		// check (including a possible logout) and header creation all happen inside this call.
		StartCoroutine(request(packet));

	}

	//-------------------------------------------------------
	private string ParseResponseCode(string status)
	{
		// Takes the second space-separated field of the status line: "HTTP/1.1 404 Not Found"
		// gives "404". The round trip through double rejects "404x" (throws) and "0404" (prints
		// back as "404"); any failure, including too few fields, returns "-1".
		try
		{
			string[] datas = status.Split(' ');
			if (datas[1] == System.Convert.ToDouble(datas[1]).ToString())
			{
				return datas[1];
			}
		}
		catch (System.Exception)
		{
		}
		return "-1";
	}
}


//==================================================================================================
// Web Packet Json

public abstract class fcWebPacket
{
	/// <summary>
	/// The parameter dictionary starts empty and subclasses fill it; WebComponent turns it into a
	/// query string for GET or a JSON body otherwise.
	/// </summary>
	protected fcWebPacket(MethodType method, string baseAddress, string path)
	{
		_method = method;
		_base_address = baseAddress;
		_path = path;

		_parameters = new Dictionary<string, object>();
	}

	/// <summary>
	/// WebComponent calls this with 0 when no HTTP reply arrives and with the server's code on an
	/// error reply; the return value matters only in the first case, where true suppresses the
	/// cannot-connect message.
	/// </summary>
	public virtual bool ErrorResponse(int error_code)
	{
		return false;
	}

	/// <summary>
	/// Set by WebComponent.Request from the caller's show_loading argument.
	/// </summary>
	public bool _show_loading { get; set; }
	public MethodType _method { get; private set; }
	public string _base_address { get; private set; }
	public string _path { get; protected set;  }

	/// <summary>
	/// True by default, which makes WebApi.Request drop this packet while the community connection
	/// is down.
	/// </summary>
	protected bool _check_community_connect = true;
	public bool p_check_community_connect
	{
		get { return _check_community_connect; }
	}

	public enum MethodType
	{
		GET,
		PUT,
		POST,
		DELETE,
		HEAD,
		OPTIONS,
		TRACE,
	}

	public string QueryString
	{
		get
		{
			string_Expension.Reset(_string_builder);

			bool is_first = true;
			foreach (var parameter in _parameters)
			{
				if (is_first == false)
					_string_builder.Append('&');
				else
					is_first = false;
				_string_builder.Append(parameter.Key.Trim());
				_string_builder.Append('=');
				_string_builder.Append(WWW.EscapeURL(parameter.Value.ToString()));
			}

			return _string_builder.ToString();
		}
	}



	/// <summary>
	/// Plain concatenation with no separator added, so any slash between the address and the path
	/// has to come from one of the two strings.
	/// </summary>
	public string RequestPath
	{
		get
		{
			string_Expension.Reset(_string_builder);
			_string_builder.Append(_base_address);
			_string_builder.Append(_path);
			return _string_builder.ToString();
		}
	}
	/// <summary>
	/// Scratch builder shared by QueryString and RequestPath; each getter resets it first and
	/// returns a new string.
	/// </summary>
	protected System.Text.StringBuilder _string_builder = new System.Text.StringBuilder();

	// deserialize
	public Dictionary<string, object> _parameters { get; private set; }
	/// <summary>
	/// Receives the reply's "data" object, and Update runs right after it; both do nothing unless
	/// overridden.
	/// </summary>
	public virtual void Deserialize(Dictionary<string, object> dataInfo) { }
	public virtual void Update() { }

	//-------------------------------------------------------
	public bool GetData(Dictionary<string, object> data, string key, ref string ret_value)
	{
		// Each GetData overload returns true only when the key exists and its value converts;
		// otherwise ret_value keeps whatever the caller passed in.
		object _value = null;
		if (data.TryGetValue(key, out _value))
		{
			try
			{
				ret_value = System.Convert.ToString(_value);
				return true;
			}
			catch (System.Exception)
			{
			}
		}

		return false;
	}

	public bool GetData(Dictionary<string, object> data, string key, ref long ret_value)
	{
		object _value = null;
		if (data.TryGetValue(key, out _value))
		{
			try
			{
				ret_value = System.Convert.ToInt64(_value);
				return true;
			}
			catch (System.Exception)
			{
			}
		}

		return false;
	}

	public bool GetData(Dictionary<string, object> data, string key, ref bool ret_value)
	{
		object _value = null;
		if (data.TryGetValue(key, out _value))
		{
			try
			{
				ret_value = System.Convert.ToBoolean(_value);
				return true;
			}
			catch (System.Exception)
			{
			}
		}

		return false;
	}

	public bool GetData(Dictionary<string, object> data, string key, ref ulong ret_value)
	{
		object _value = null;
		if (data.TryGetValue(key, out _value))
		{
			try
			{
				ulong uploadValue = System.Convert.ToUInt64(_value);
				ret_value = uploadValue;
				return true;
			}
			catch (System.Exception)
			{
			}
		}

		return false;
	}

	/// <summary>
	/// Converts with ToInt32, so a value outside the int range, such as 3000000000, throws
	/// OverflowException and returns false.
	/// </summary>
	public bool GetData(Dictionary<string, object> data, string key, ref int ret_value)
	{
		object _value = null;
		if (data.TryGetValue(key, out _value))
		{
			try
			{
				long value = System.Convert.ToInt32(_value);
				ret_value = (int)value;
				return true;
			}
			catch (System.Exception)
			{
			}
		}

		return false;
	}

	/// <summary>
	/// Uses a direct cast: a value of another type fails and returns false, while a null value
	/// casts fine and returns true with ret_ref set to null.
	/// </summary>
	public bool GetData(Dictionary<string, object> data, string key, ref Dictionary<string, object> ret_ref)
	{
		object _value = null;
		if (data.TryGetValue(key, out _value))
		{
			try
			{
				Dictionary<string, object> value = (Dictionary<string, object>)_value;
				ret_ref = value;

				return true;
			}
			catch (System.Exception)
			{
			}
		}

		return false;
	}

	/// <summary>
	/// Same cast rules as the dictionary overload.
	/// </summary>
	public bool GetData(Dictionary<string, object> data, string key, ref List<object> ret_ref)
	{
		object _value = null;
		if (data.TryGetValue(key, out _value))
		{
			try
			{
				List<object> value = (List<object>)_value;
				ret_ref = value;
				return true;
			}
			catch (System.Exception)
			{
			}
		}

		return false;
	}

	// SetNextAccessToken
	public void SetNextAccessToken(Dictionary<string, object> data)
	{
		// Runs on every parsed reply, error or not; a "next" entry replaces the player's next
		// access token, and its absence leaves the token unchanged.
		string next_token = string.Empty;
		if (GetData(data, "next", ref next_token) == true)
		{
			fcPlayerInfo.Instance.p_account_next_access_token = next_token;
		}
	}

	//---------------------------------------------------------
	public virtual Dictionary<string, object> CreateAuthorizeParameter()
	{
		// Overrides supply header name-value pairs for each request; the null returned here adds
		// none.
		return null;
	}

	///<summary>
	/// 기본 에러 및 예외 처리
	///</summary>
	public static fcE_PROCESS_NAK_TYPE ProcessNak(int error_code, ref fcE_NAK_TYPE nak_type)
	{
		// The server's code is cast straight to fcE_NAK_TYPE, so 1003 becomes (fcE_NAK_TYPE)1003
		// whether or not that value is named; WebComponent may still change the returned handling
		// to GameQuit.
		fcE_PROCESS_NAK_TYPE process_nak = fcE_PROCESS_NAK_TYPE.ShowMessageBox;
		nak_type = (fcE_NAK_TYPE)error_code;

		return process_nak;
	}

}

//==================================================================================================
// 웹패킷 데이터 구조

public class fcWebPacket_DataStruct
{		
}


//==================================================================================================
// 커뮤니티 서버 수신 패킷 처리방식

public struct fcNetReceiveResult
{
	/// <summary>
	/// Pairs a numeric type with its raw payload bytes.
	/// </summary>
	public int m_iType;
	public byte[] m_Data;

	public fcNetReceiveResult(int t, byte[] d)
	{
		m_iType = t;
		m_Data = d;
	}
};
