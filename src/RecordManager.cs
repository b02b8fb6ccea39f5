/*
 * Keeps the state for a 512 by 512 thumbnail: its texture, sprite, renderer, last file path and
 * two readiness flags, both starting false.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class RecordManager : MonoBehaviour {
    int thumbnailWidth = 512;
    int thumbnailHeight = 512;
    Texture2D myThumbnailTexture;
    Sprite myThumbnailSprite;
    SpriteRenderer mySpriteRenderer;
    bool thumbnailReady = false;
    string mLastThumbnailPath;
    bool mThumbnailReady = false;
}
