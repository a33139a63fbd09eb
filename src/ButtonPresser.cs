/*
 * Tints a button's sprites white while its UI item is held down, and restores the colors saved in
 * Start when it is released.
 */
using UnityEngine;

public class ButtonPresser : MonoBehaviour {
	tk2dSprite[] sprites;
	Color[] spritesColor;
	tk2dSprite mySprite;
	Color mySpriteColor;

	tk2dUIItem uiItem;

	// Use this for initialization
	void Start () {
		// Unity's GetComponentsInChildren also returns this object's own sprite, so mySprite is
		// usually in this array too.
		sprites = gameObject.GetComponentsInChildren<tk2dSprite>();
		mySprite = gameObject.GetComponent<tk2dSprite>();
		if(mySprite != null){
			mySpriteColor = mySprite.color;
		}
		spritesColor = new Color[sprites.Length];
		for(int i=0;i<sprites.Length;i++){
			spritesColor[i] = sprites[i].color;
		}
		uiItem = gameObject.GetComponent<tk2dUIItem>();
		if(uiItem == null){
			uiItem = gameObject.GetComponentInChildren<tk2dUIItem>();
		}
		uiItem.OnDown += Press;
		uiItem.OnUp += Release;
	}

	void Press(){
		if(mySprite != null){
			mySprite.color = Color.white;
		}
		foreach(tk2dSprite sprite in sprites){
			sprite.color = Color.white;
		}
	}

	void Release(){
		if(mySprite != null){
			mySprite.color = mySpriteColor;
		}
		// Restores by index, because spritesColor was filled in the same order in Start.
		for(int i=0;i<sprites.Length;i++){
			sprites[i].color = spritesColor[i];
		}
	}
}
