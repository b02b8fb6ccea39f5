/*
 * Holds private thumbnail fields, 128 by 128 by default, and no methods.
 */
using UnityEngine;

public class LastThumbnailSprite : MonoBehaviour 
{
	Texture2D myThumbnailTexture;
	Sprite myThumbnailSprite;
	SpriteRenderer mySpriteRenderer;
	bool thumbnailReady;
	int thumbnailWidth = 128;
	int thumbnailHeight = 128;
}
