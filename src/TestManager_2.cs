/*
 * A TestManager variant that lists the halls of one cinema, set through m_Cinema, using the same
 * cell layout as the cinema list. Its panel starts offset right by 6.2 clip widths, and
 * CreateCells does nothing when no cinema is set.
 */
using UnityEngine;

public class TestManager_2 : TestManager
{
    public Cinema m_Cinema = null;

    void Start()
    {
		GetComponent<UIPanel>().baseClipRegion = new Vector4(0, -Screen.height/2, Screen.width/3, Screen.height);
		// The clip is set first because the horizontal offset is derived from its width: a
		// 900-pixel-wide screen gives a 300-wide clip and a 1860-pixel shift.
		transform.localPosition += new Vector3(GetComponent<UIPanel>().baseClipRegion.z * 6.2f, Screen.height/2f, 0);
		
		if (m_Cinema != null)
        {
            name += "(" + m_Cinema.name + ")";
        }
    }

	void restr()
	{
	}

	void Update()
	{
		GetComponent<UIScrollView> ().RestrictWithinBounds (true);
	}

    /// <summary>
    /// Returns before touching the template when m_Cinema is null; otherwise it switches the
    /// template active around the cloning itself.
    /// </summary>
    public override void CreateCells()
    {
        if (m_Cinema == null)
        {
            return;
        }
        // Enable cell object
        m_CellPrefab.SetActive(true);

        int i = 0;
        foreach (Hall hall in m_Cinema.halls)
        {
			// Create cells
			GameObject cell = Instantiate(m_CellPrefab) as GameObject;
			GameObject labelCell = Instantiate(m_LabelPrefab) as GameObject;
			cell.name = "CellItem_Hall: " + hall.name;
			labelCell.name = "LableItem_Hall: " + hall.name;
			
			var label = labelCell.GetComponent<UILabel>();
			label.text = hall.name;
			
			cell.transform.parent = this.transform;
			labelCell.transform.parent = this.transform;
			
			var _height = Screen.height/5;
			
			cell.transform.localScale = new Vector3 (0.8f, 1, cell.transform.localScale.z);
			labelCell.transform.localScale = new Vector3(0.8f, 1, labelCell.transform.localScale.z);
			
			cell.transform.localPosition = new Vector3(0, -i * _height, cell.transform.localPosition.z);
			labelCell.transform.localPosition = cell.transform.localPosition - new Vector3(0, _height*3.8f/10, 0);
			labelCell.GetComponent<UILabel>().height = _height/3;
			labelCell.GetComponent<UILabel>().depth = 1;
			
			cell.GetComponent<CellData>().SetObject(hall);
			
			
			i++;
        }
        // Disable cell
        m_CellPrefab.SetActive(false);
    }
    
}
