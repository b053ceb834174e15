using UnityEngine;
using System.Collections;

public class InitGame : MonoBehaviour
{
	#region variables

	/// <summary>
	/// Reference to our ecpn manager for initializing of notifications,
	/// which then use for targeting when initializing DataManager
	/// </summary>
	public ECPNManager ecpnManager;

	#endregion
	
	void Start ()
	{
		Init();
	}
	
	public void Init()
	{
		Debug.Log("Init game");
		ecpnManager.RequestDeviceToken();
		StartCoroutine(this._WaitForDeviceID());
	}
	
	private IEnumerator _WaitForDeviceID()
	{	
		var elapsed_time = 0f;
		while(elapsed_time < 5 && string.IsNullOrEmpty(this.ecpnManager.GetDevToken()))
		{
			yield return new WaitForSeconds(.1f);
			elapsed_time += .1f;
		}
		Debug.Log("Registered device id: " + this.ecpnManager.GetDevToken());

		// Load data
        DataManager.Init(ecpnManager.GetDevToken(), (success) =>
		{
			if (success)
			{
                // Goto main menu scene
                Application.LoadLevel("MainMenu");
			}
			else
			{
				// Show popup
				UI.ShowPopup(Localization.instance.Get("Please check your internet connection"));
			}
		});
	}
	
}
