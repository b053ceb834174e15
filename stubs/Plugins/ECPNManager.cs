// Stand-in for ECPNManager, the push-notification asset that registers the device and hands back its device
// token. There is no push service here: a request gets a new random token.
using System;
using UnityEngine;

public class ECPNManager : MonoBehaviour
{
	string devToken;

	public void RequestDeviceToken()
	{
		devToken = Guid.NewGuid().ToString("N");
	}

	public string GetDevToken()
	{
		return devToken;
	}
}
