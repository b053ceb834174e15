using UnityEngine;

public class MenuTableCell : MonoBehaviour {

	public UILabel titleLabel;

	/// <summary>
	/// Reads and writes go straight to titleLabel, so assign it first.
	/// </summary>
	public string title {
		get {
			return titleLabel.text;
		}
		set {
			titleLabel.text = value;
		}
	}

	// Use this for initialization
	void Start () {
		if (titleLabel == null) {
			Debug.LogError("Title label outlet is null.");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
