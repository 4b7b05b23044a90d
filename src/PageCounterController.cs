/*
 * Marks one page indicator sprite as selected and the rest as unselected, looking each sprite up
 * by name in its own atlas.
 */
using UnityEngine;

public class PageCounterController {
	private exSprite[] _arrExSprite;
	
	public PageCounterController(exSprite[] arrExSprite){
		_arrExSprite = arrExSprite; 
	}
	
	public void SwitchPageSprite(string pPageCounterSpriteName, int pCurrentPage) {
		int iLen = _arrExSprite.Length;
		
		for(int i = 0; i < iLen; ++i) {
			// Sprite index matches page index, so for page 2 only the third sprite gets the
			// Selected name.
			if ( pCurrentPage == i ) {
				_arrExSprite[i].SetSprite( _arrExSprite[i].atlas, _arrExSprite[i].atlas.GetIndexByName( pPageCounterSpriteName + "Selected" ), false );
			} else {
				_arrExSprite[i].SetSprite( _arrExSprite[i].atlas, _arrExSprite[i].atlas.GetIndexByName( pPageCounterSpriteName + "Unselected" ), false );
			}
			
		}
	}
}
