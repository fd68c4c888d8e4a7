/*
 * Tab button for one creature book page. Awake caches the first child label and the button.
 * Assigning BookTab writes its BookName into that label, so BookTab must not be set before Awake
 * runs.
 */
using UnityEngine;

public class CreatureBookTab : MonoBehaviour {

	UILabel BookNameLabel;
	
	UIButton _button;
	
	Popup_Squad.BookTab _BookTab;
	
	void Awake () {
		BookNameLabel = this.gameObject.GetComponentInChildren<UILabel>();
		_button = this.gameObject.GetComponent<UIButton>();
	}
	
	public UIButton Button
	{
		get
		{
			return _button;
		}
	}
	
	public Popup_Squad.BookTab BookTab
	{
		get
		{
			return _BookTab;
		}
		set
		{
			_BookTab = value;
			
			BookNameLabel.text = BookTab.BookName;
		}
	}
}
