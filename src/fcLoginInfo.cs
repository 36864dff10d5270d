/*
 * Supplies the login scene choice, which is always the account scene, and input checks for a login
 * ID and password. The ID check goes through fcGameText name rules under the "id" type.
 */
using System;
using UnityEngine;
using fcPacket;
using fcPacket.Data;

public class fcLoginInfo : fcSingleton<fcLoginInfo>
{
	public fcLoginInfo()
	{

	}
	
	public fcUIBase.UIType GetUseLoginScene()
	{
		return fcUIBase.UIType.L_Scene_Account;
	}

	public void Login(string id, string pw)
	{
	}

	private bool IsValidUserID(string id)
	{
		return fcSingleton<fcGameText>.Instance.IsCanUseName(id, "id");
	}

	private bool IsValidUserPassWord(string pw)
	{
		// Emptiness is checked before spaces, so an empty password shows only the login error. A
		// space anywhere is also rejected, and each failure shows an OK-only message box that
		// closes automatically.
		if (pw.Equals(""))
		{
			string text = fcSingleton<fcGameText>.Instance.GetText("GT_Error_Login_PW", true);
			fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, text, null, 0, fcMsgBox.fcE_Close_Type.Auto);
			return false;
		}
		if (pw.Contains(" "))
		{
			fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Error_Wrong_Input_Not_Space", true), null, 0, fcMsgBox.fcE_Close_Type.Auto);
			return false;
		}
		return true;
	}
}
