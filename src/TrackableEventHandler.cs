using UnityEngine;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
///
/// Changes made to this file could be overwritten when upgrading the Vuforia version.
/// When implementing custom event handler behavior, consider inheriting from this class instead.
/// </summary>
[RequireComponent(typeof(TrackableBehaviour))]
public class TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    #region TESTCODE
    // トラッキングに成功したかどうかのフラグ
    public bool testFlag = false;
    // ひとつ前の認識状態を保存する
    private bool prevFlag = false;
	
	// 場面切り替え時使用する
	public enum Orientation
	{
		Vertical,	// 縦画面
		Horizontal,	// 横画面
	}
	public Orientation orientation = Orientation.Vertical;
	
    // trueに切り替わると走るメソッド
    public System.Action<TrackableEventHandler> OnTrackingFound;
    // falseに切り替わると走るメソッド
    public System.Action<TrackableEventHandler> OnTrackingLost;
	#endregion

    #region UNTIY_MONOBEHAVIOUR_METHODS
	
	// 自作：　TestFlag切り替え時にOnTrackingFoundとOnTrackingLostを呼び出す
	void Update()
	{
		 // testFlagが切り替わっていたら
	     if (prevFlag != testFlag)
		 {
			if(testFlag)
			{
				Debug.Log("OnTrackingFound");
				if (OnTrackingFound != null) { OnTrackingFound(this); }
			}
			else
			{
				Debug.Log("OnTrackingLost");
				if (OnTrackingLost != null) { OnTrackingLost(this); }
			}
			// 現在の認識状態を保存する
	  	  	prevFlag = testFlag;
		 } 
	}

    void Start()
    {
        GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS

    #region PUBLIC_METHODS
    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            // ターゲットを認識した
            if (OnTrackingFound != null) { OnTrackingFound(this); }
        }
        else
        {
            // ターゲットを見失った
            if (OnTrackingLost != null) { OnTrackingLost(this); }
        }
    }
    #endregion // PUBLIC_METHODS
}
