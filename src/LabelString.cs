/*
 * On Awake, replaces a sibling UILabel's text with the localized string for StringColumn.
 */
using UnityEngine;

public class LabelString : MonoBehaviour {

	public string StringColumn;

	public void Awake()
	{
		UILabel Text = GetComponent<UILabel> ();

		if (Text != null) {
			Text.text = SingleInstance<StringManager>.Instance.getString (StringColumn);
		}
	}
}
