/*
 * Sets the sprite on its Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerIcon : MonoBehaviour {
	public Image image;

	public void SetSprite(Sprite sprite){
		image.sprite = sprite;
	}
}
