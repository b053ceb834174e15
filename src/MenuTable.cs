/*
 * On Start, fills the table with ten clones of testCell. AddItem parents each clone under this
 * object and has the table reposition its children after every addition.
 */
using UnityEngine;

[RequireComponent(typeof(UITable))]
[RequireComponent(typeof(UIScrollView))]
public class MenuTable : MonoBehaviour {


    public Transform testCell;


    public void AddItem(Transform item)
    {
        item.parent = this.transform;
        // Setting the parent keeps world scale by changing local scale, so local scale is reset to
        // one here.
        item.localScale = Vector3.one;
        GetComponent<UITable>().Reposition();
    }

	// Use this for initialization
	void Start () {
        for (int i = 0; i < 10; ++i)
        {
            Transform newitem = Instantiate(testCell) as Transform;
            AddItem(newitem);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
