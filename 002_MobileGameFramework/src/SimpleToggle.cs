/*
 * Shows either onObject or offObject depending on isOn. Pressing the toggle while it is off moves
 * the horizontal scroll snap to this toggle's page.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleToggle : MonoBehaviour
{

	public int pageID;
	public HorizontalScrollSnap horizontalScrollSnap;
	public GameObject onObject;
	public GameObject offObject;
	public bool isOn = true;

	void Start()
	{
		DoToggle();
	}

	public void toggle(bool onoff){
		isOn = onoff;
		DoToggle();
	}

	void DoToggle()
	{
		if (isOn)
		{
			isOn = true;
			onObject.SetActive(true);
			offObject.SetActive(false);
		}
		else
		{
			isOn = false;
			onObject.SetActive(false);
			offObject.SetActive(true);
		}
	}

	public void TogglePressed(){
		// Nothing happens when already on, since that page is the current one.
		if(!isOn){
			horizontalScrollSnap.MoveTo(pageID);
		}
	}
}
