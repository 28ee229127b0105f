/*
 * Fades a CanvasGroup by the slider's pageIndex on each LateUpdate, so a panel shows only over a
 * chosen page range. Alpha rises from 0 at minPageIndex to 1 at centerPageIndex, stays 1 through
 * centerPageIndex2 and falls to 0 at maxPageIndex. Outside the range the group is hidden, and it
 * can also stop raycasts or be deactivated.
 */
using UnityEngine;

public class SliderWatcher : MonoBehaviour {

	public CustomSlider slider;
	public float minPageIndex = -0.1f;
	public float centerPageIndex;
	public float centerPageIndex2;
	public float maxPageIndex = 0.2f;
	public bool useBlockraycast = true;
	public bool useSetActive = false; 

	[Tooltip("auto initialized")]
	public CanvasGroup group;

	void Start () {
		if( group == null )
		{
			group = GetComponent<CanvasGroup> ();
		}
	}
	
	void LateUpdate () {
		// An inverted range collapses to a single point, which hides the group at every pageIndex.
		if( minPageIndex > maxPageIndex )
		{
			maxPageIndex = minPageIndex;
			centerPageIndex = minPageIndex;
		}
		
		centerPageIndex = Mathf.Clamp (centerPageIndex, minPageIndex, maxPageIndex);
		
		if( group == null )
		{
			// With no group, the component turns itself off.
			enabled = false;
			return;
		}

		// Both range ends count as outside.
		if( slider.pageIndex <= minPageIndex || slider.pageIndex >= maxPageIndex )
		{
			group.alpha = 0;
			if( useSetActive && group.gameObject.activeSelf )
			{
				group.gameObject.SetActive( false );
			}
			
			if( useBlockraycast )
			{
				group.blocksRaycasts = false;
			}
		}
        else if( slider.pageIndex > minPageIndex && slider.pageIndex <= centerPageIndex )
        {
            if( useSetActive && !group.gameObject.activeSelf )
            {
                group.gameObject.SetActive( true );
            }

            if( useBlockraycast )
            {
                group.blocksRaycasts = true;
            }

            // For example, with min 0 and center 1, pageIndex 0.25 gives alpha 0.25.
            group.alpha = Mathf.Abs( (slider.pageIndex - minPageIndex) / (centerPageIndex - minPageIndex) );
        }
        else if( slider.pageIndex > centerPageIndex && slider.pageIndex <= centerPageIndex2)
        {
            if( useSetActive && !group.gameObject.activeSelf )
            {
                group.gameObject.SetActive( true );
            }

            if( useBlockraycast )
            {
                group.blocksRaycasts = true;
            }

            group.alpha = 1f;
        }
        else if( slider.pageIndex > centerPageIndex2 && slider.pageIndex <= maxPageIndex )
        {
            if( useSetActive && !group.gameObject.activeSelf )
            {
                group.gameObject.SetActive( true );
            }

            if( useBlockraycast )
            {
                group.blocksRaycasts = true;
            }

            // For example, with center2 2 and max 3, pageIndex 2.5 gives alpha 0.5.
            group.alpha = Mathf.Abs( (maxPageIndex - slider.pageIndex) / (maxPageIndex - centerPageIndex2) );
        }
    }
}
