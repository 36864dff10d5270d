using System;
using UnityEngine;

/// <summary>
/// Admin command field of the global object ("Input_CA"), opened by fcGlobalObject in the main and
/// battle scenes. A submitted line "command [param1] [param2]" is passed to the packet handler's
/// admin requests, which check their arguments; the server decides whether the player may use them.
/// </summary>
public class fcGameAdmin
{
	private UIInput _input_ca = null;
	public UIInput p_input_ca
	{
		get { return _input_ca; }
	}

	public void SetInput(GameObject root)
	{
		Transform input_tr = root.transform.Find("Input_CA");
		if (input_tr != null)
			_input_ca = input_tr.GetComponent<UIInput>();

		// Without the field in the scene an empty one is made so opening it stays harmless.
		if (_input_ca == null)
		{
			GameObject go = new GameObject("Input_CA");
			go.transform.SetParent(root.transform);
			_input_ca = go.AddComponent<UIInput>();
		}

		_input_ca.onSubmit.Clear();
		_input_ca.onSubmit.Add(new EventDelegate(Handler_Submit));
		_input_ca.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called on every touch; the field stays open while it is being typed in.
	/// </summary>
	public void CloseInput()
	{
		if (_input_ca == null || _input_ca.gameObject.activeSelf == false || _input_ca.isSelected)
			return;

		_input_ca.gameObject.SetActive(false);
	}

	private void Handler_Submit()
	{
		string[] words = _input_ca.value.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		_input_ca.value = string.Empty;
		_input_ca.gameObject.SetActive(false);

		if (words.Length == 0)
			return;

		string str_param1 = words.Length > 1 ? words[1] : string.Empty;
		string str_param2 = words.Length > 2 ? words[2] : string.Empty;
		int param1 = 0;
		int param2 = 0;
		int.TryParse(str_param1, out param1);
		int.TryParse(str_param2, out param2);

		if (Enum.IsDefined(typeof(fcE_WEB_ADMIN_COMMAND), words[0]))
		{
			fcE_WEB_ADMIN_COMMAND web_command = (fcE_WEB_ADMIN_COMMAND)Enum.Parse(typeof(fcE_WEB_ADMIN_COMMAND), words[0]);
			fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_WebAdminReq(web_command, param1, param2, str_param1, str_param2);
		}
		else if (Enum.IsDefined(typeof(fcE_ADMIN_COMMAND), words[0]))
		{
			fcE_ADMIN_COMMAND battle_command = (fcE_ADMIN_COMMAND)Enum.Parse(typeof(fcE_ADMIN_COMMAND), words[0]);
			fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_BattleAdminReq(battle_command, param1, param2);
		}
	}
}
