/*
 * Lays out one hall's sessions as a vertical column of cells and labels inside a panel. Start
 * sizes the clip region to a third of the screen width and the full height, moves the panel right
 * by nine times that width, and appends the hall name to the object name. CreateCells clones the
 * prefabs once for each session and binds each cell to its session.
 */
using UnityEngine;

/// <summary>
/// Test manager_3.
/// </summary>
public class TestManager_3 : TestManager {
	public Hall m_Hall;
	// Use this for initialization
	void Start () {
		//パネルをセット
		GetComponent<UIPanel>().baseClipRegion = new Vector4(0, -Screen.height/2, Screen.width/3, Screen.height);
		transform.localPosition += new Vector3(GetComponent<UIPanel>().baseClipRegion.z*9, Screen.height/2f, 0);

		if(m_Hall != null){name += "(" + m_Hall.name + ")";} //パネルにメッセージをつける
	}

	/// <summary>
	/// Creates a cell and a label for each session of the hall.
	/// </summary>
	public override void CreateCells() {
		if(m_Hall == null){return;}

		//セットされている会場のセッション情報を取り出す
		m_CellPrefab.SetActive(true);
		int i = 0;
		foreach(Session session in m_Hall.sessions) {
			GameObject cell = Instantiate(m_CellPrefab) as GameObject;
			GameObject lable = Instantiate(m_LabelPrefab) as GameObject;
			cell.name = "CellItem_Session: " + session.name;
			lable.name = "LableItem_Session: " + session.name;
			UILabel LabelItem = lable.GetComponent<UILabel>();
			LabelItem.text = session.name + "\n(" + session.begin.ToShortTimeString() + " - " + session.end.ToShortTimeString() + ")";

			cell.transform.parent = transform; //パネルの子供につける
			lable.transform.parent = transform;

			// On a 1000-pixel-high screen, h is 300, so the third cell (i = 2) sits at y = -600,
			// and its label sits at y = -750 with height 100.
			int h = (int)(Screen.height*3f/10f);
			cell.transform.localScale = new Vector3(1, 1, cell.transform.localScale.z);//指定の高さにセットする
			lable.transform.localScale = new Vector3(0.8f, 1, lable.transform.localScale.z);//指定の高さにセットする
			lable.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center; //アンカーをセット
			UIStretch stretch = lable.GetComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both; //アンカーのスタイルをセット
			stretch.container = gameObject; //アンカーのコンテナをセット
			stretch.relativeSize.Set(0.8f, 0.13f); //サイズをセット
	
			cell.transform.localPosition = new Vector3(0, -i*h, cell.transform.localPosition.z); //指定の位置にセットする
			lable.transform.localPosition = cell.transform.localPosition - new Vector3(0, h/2, 0); //ラベルは先ほどセットしたセルに合わす
			lable.GetComponent<UILabel>().height = h/3; //ラベルの高さをセット
			lable.GetComponent<UILabel>().depth = 1; //深度（UIPanelの中の）をセット

			cell.GetComponent<CellData>().SetObject(session);
			i++;
		}
		// The template is active only while cloning, so the copies start active and the prefab
		// stays hidden afterwards.
		m_CellPrefab.SetActive(false);
	}
}
