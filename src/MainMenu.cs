using UnityEngine;


public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// UI root
    /// </summary>
    public GameObject uiRoot;

    public PanelAnimator testAnimator;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

    /// <summary>
    /// Goto Play mode
    /// </summary>
    public void GotoPlay()
    {
        testAnimator.ShiftLeft();
    }

    /// <summary>
    /// Goto training mode
    /// </summary>
    public void GotoTraining()
    {
        testAnimator.ShiftRight();
    }

    /// <summary>
    /// Goto facebook daly challenge
    /// </summary>
    public void GotoFacebook()
    {
    }

}
