/*
 * Keeps a static handle to the live instance and holds inspector-set references to a font sheet
 * asset and four SuSprite templates; Start returns null, so Unity runs no coroutine from it.
 */
using System.Collections;
using System.Collections.Generic;
using P31Supersonic;
using UnityEngine;

public class SpriteExample : MonoBehaviour
{
	private static SpriteExample _instance;

	public static SpriteExample instance
	{
		get { return _instance; }
	}

	public FontSheetAsset	fontSheetAsset;
	public SuSprite		spriteToClone;
	public SuSprite		MainAtlasSpriteToClone;
	public SuSprite		FullPictureSpriteToClone;
	public SuSprite		TitleSpriteToClone;
	
	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}
	
	// Use this for initialization
	IEnumerator Start ()
	{
		return null;
	}
	
	
	

	private void SetUVs(int count)
	{
	}
}
