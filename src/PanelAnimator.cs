/*
 * Slides a UIAnchor sideways by one relative-offset unit over 0.3 seconds. Awake caches the
 * anchor, so SetOffset and the shift methods need it to have run. Each shift reads the current x
 * offset and starts a coroutine that moves x toward x-1 or x+1 frame by frame, with y held, then
 * snaps to the end. The anchor updates every frame during the slide and is set back to run once
 * afterward.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIAnchor))]
public class PanelAnimator : MonoBehaviour {

    #region TEST_UI_ELEMENT_ANIMATION
    
    private UIAnchor anchor;
    private float animationDuration = 0.3f;

    // コンポーネントにコンテナがあるのでそれもセット
    public void SetOffset(GameObject container, Vector2 rel_offset)
    {
        anchor.container = container;
        anchor.relativeOffset = rel_offset;
    }
    // 左に移動
    public void ShiftLeft()
    {
        float shift_value = anchor.relativeOffset.x;
        StartCoroutine(_Animate(shift_value, shift_value - 1f, animationDuration));
    }
    // 右に移動
    public void ShiftRight()
    {
        float shift_value = anchor.relativeOffset.x;
        StartCoroutine(_Animate(shift_value, shift_value + 1f, animationDuration));
    }

    // コルーチンで実装
    private IEnumerator _Animate(float start_x, float end_x, float duration)
    {
        anchor.runOnlyOnce = false;
        anchor.enabled = true;

        Vector2 vstart = new Vector2(start_x, anchor.relativeOffset.y);
        Vector2 vend = new Vector2(end_x, anchor.relativeOffset.y);
        float time_elapsed = 0f;

        while (time_elapsed < duration)
        {
            // With duration 0.3 and 0.15 seconds elapsed, the offset sits halfway between start
            // and end.
            anchor.relativeOffset = Vector2.Lerp(vstart, vend, time_elapsed / duration);
            time_elapsed += Time.deltaTime;
            yield return null;
        }

        anchor.relativeOffset = vend;
        anchor.runOnlyOnce = true;
    }

    #endregion

	void Awake()
    {
        anchor = GetComponent<UIAnchor>();
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
