/*
 * Turns a horizontal mouse drag into a page change and tweens every page to its slot. A press
 * records the start x, and a release stores the drag distance. On the next frame that distance is
 * checked against pixelSensitivity to slide one page, then cleared. The overload taking a page
 * counter also redraws the indicator sprites when the page changes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class SlideController {
	public bool bActive = true;
	
	private float _fPrevXPos;
	
	private Transform[] _arrSlidePages;
	private int _iCurrentPage;
	private int _iPrevPage;
	
	private float _fAmtToPan;
	public float pixelSensitivity = 10f;
	
	private float _fAmtToSlide;
	
	private float _fAmtPannedHorizontally;
	
	public SlideController(Transform[] arrSlidePages, float fAmmountToSlide) {
		_arrSlidePages = arrSlidePages;
		_fAmtToSlide = fAmmountToSlide;
	}
	
	public void Update() {
		if ( !bActive )
			return;
		
        // On the release frame only the drag distance is stored, and the else branch acts on it
        // next frame. Example: press at 300, release at 250 gives -50, below -10, so the next page
        // opens.
        if( Input.GetMouseButtonUp( 0 ) ) {
            _fAmtToPan = Input.mousePosition.x - _fPrevXPos;
		} else {
			// A leftward drag moves toward higher pages, but only while one remains.
			if ( ( _fAmtToPan < -pixelSensitivity || _fAmtPannedHorizontally <= ( -Screen.width / 6 ) ) && _iCurrentPage < (_arrSlidePages.Length - 1) ) {
				SlideLeft();
			} else if ( ( _fAmtToPan > pixelSensitivity || _fAmtPannedHorizontally >= ( Screen.width / 6) ) && _iCurrentPage > 0 ) {
				SlideRight();
			} else {
				if ( _fAmtPannedHorizontally != 0 )
					ResetToCenter();
			}
				
			_fAmtPannedHorizontally = 0f;
			_fAmtToPan = 0f;
		}
		
		if( Input.GetMouseButtonDown( 0 ) ) {
            _fPrevXPos = Input.mousePosition.x;
		}
	
	}
	
	public void Update(string pPageCounterSpriteName, PageCounterController pageCounterController) {
		Update();
		
		// Both page fields start at zero, so the counter is not redrawn before the first slide.
		if ( _iPrevPage != _iCurrentPage ) {
			pageCounterController.SwitchPageSprite( pPageCounterSpriteName, _iCurrentPage );
		}
		
		_iPrevPage = _iCurrentPage;
	}
	
	private void ResetToCenter() {
		int iLen = _arrSlidePages.Length;
		
		
		for(int i = 0; i < iLen; ++i) {
			// Page i goes to (i - current) times the slide amount, keeping y and z, so the current
			// page lands at x 0 with its neighbours one step to either side.
			HOTween.To(_arrSlidePages[i], 0.5f, new TweenParms().Prop("localPosition", new Vector3((i - _iCurrentPage) *_fAmtToSlide,_arrSlidePages[i].localPosition.y, _arrSlidePages[i].localPosition.z)).Ease(EaseType.EaseOutQuart));
		}
	}
	
	private void PanPageHorizontally() {
		int iLen = _arrSlidePages.Length;
		
		for(int i = 0; i < iLen; ++i) {
			_arrSlidePages[i].localPosition += new Vector3(_fAmtToPan, 0, 0);
		}
		
		_fAmtPannedHorizontally += _fAmtToPan;
	}
	
	private void SlideLeft() {
		_iCurrentPage++;
		
		int iLen = _arrSlidePages.Length;
		
		
		for(int i = 0; i < iLen; ++i) {
			HOTween.To(_arrSlidePages[i], 0.5f, new TweenParms().Prop("localPosition", new Vector3((i - _iCurrentPage) *_fAmtToSlide,_arrSlidePages[i].localPosition.y, _arrSlidePages[i].localPosition.z)).Ease(EaseType.EaseOutQuart));
		}
	}
	
	private void SlideRight() {
		_iCurrentPage--;
		int iLen = _arrSlidePages.Length;
		for(int i = 0; i < iLen; ++i) {
			HOTween.To(_arrSlidePages[i], 0.5f, new TweenParms().Prop("localPosition", new Vector3((i - _iCurrentPage) *_fAmtToSlide,_arrSlidePages[i].localPosition.y, _arrSlidePages[i].localPosition.z)).Ease(EaseType.EaseOutQuart));
		}
	}
}
