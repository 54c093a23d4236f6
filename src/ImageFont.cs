using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows digits as images: child i shows character i as that digit's sprite in the font sheet.
/// </summary>
public class ImageFont : MonoBehaviour {
	public string font = "Images/Font/Number";

	public void SetValue(string value) {
		Sprite[] sprites = Resources.LoadAll<Sprite>(font);
		for (int i = 0; i < Mathf.Max(value.Length, transform.childCount); i++) {
			if (i == transform.childCount) {
				new GameObject(i + "").AddComponent<Image>().transform.SetParent(transform);
			}
			Transform digit = transform.GetChild(i);
			digit.gameObject.SetActive(i < value.Length);
			if (i < value.Length) {
				digit.GetComponent<Image>().sprite = sprites[value[i] - '0'];
			}
		}
	}
}
