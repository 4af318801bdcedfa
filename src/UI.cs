/*
 * Keeps a UI element sized and placed relative to a 960x640 reference screen. Start records its
 * position as a fraction of the reference size and takes any non-default component scale as its
 * base scale. refreshUI runs at start and on each camera change: it scales by the
 * screen-to-reference ratio, reapplies the position and raises onUIChange.
 */
using UnityEngine;

public class UI : MonoBehaviour {
    public const int defaultScreenWidth = 960;
    public const int defaultScreenHeight = 640;
    /// <summary>
    /// Height over width, 640/960 ≈ 0.667.
    /// </summary>
    public const float defaultScreenRatio = (float)defaultScreenHeight / (float)defaultScreenWidth;

    private exScreenPosition _screenPos;
    private exSprite _spr;
    private NewSprite _nspr;
    private exSpriteFont _font;
    private exScreenPosition screenPos {
        get {
            if(_screenPos == null) {
                _screenPos = GetComponent<exScreenPosition>();
            }
            return _screenPos;
        }
    }
    private exSprite spr {
        get {
            if(_spr == null) {
                _spr = GetComponent<exSprite>();
            }
            return _spr;
        }
    }
    private NewSprite nspr {
        get {
            if(_nspr == null) {
                _nspr = GetComponent<NewSprite>();
            }
            return _nspr;
        }
    }
    private exSpriteFont font {
        get {
            if(_font == null) {
                _font = GetComponent<exSpriteFont>();
            }
            return _font;
        }
    }

    public bool autoScale = true;
    public float baseScaleX = 1f;
    public float baseScaleY = 1f;
    public bool startRefreshPos = true;
    public float percentScreenPosX;
    public float percentScreenPosY;
    public bool updateScreenPos = true;
    public float scaleX;
    public float scaleY;

    public System.Action onUIChange;

    public void Start() {
        if(screenPos) {
            // Stores the position as a fraction of the reference size; for example, x = 480 gives
            // 0.5, so refreshUI places it mid-screen at any width.
            percentScreenPosX = screenPos.x / defaultScreenWidth;
            percentScreenPosY = screenPos.y / defaultScreenHeight;
        }
        
        if (spr != null)
        {
            // A base scale of exactly 1 counts as unset, so an inspector value other than 1 wins,
            // and the first component with a non-1 scale fills it.
            if (baseScaleX == 1 && spr.scale.x != 1f) baseScaleX = spr.scale.x;
            if (baseScaleY == 1 && spr.scale.y != 1f) baseScaleY = spr.scale.y;
        }

        if (nspr != null)
        {
            if(baseScaleX == 1f && nspr.scaleX != 1f) baseScaleX = nspr.scaleX;
            if(baseScaleY == 1f && nspr.scaleY != 1f) baseScaleY = nspr.scaleY;
        }

        if (font != null)
        {
            if (baseScaleX == 1 && font.scale.x != 1f) baseScaleX = font.scale.x;
            if (baseScaleY == 1 && font.scale.y != 1f) baseScaleY = font.scale.y;
        }

        // Unsubscribed in OnDestroy so the camera event does not call into a destroyed element.
        if(PinchZoom.instance) PinchZoom.instance.onCameraChange += onCameraChange;
        refreshUI();
    }

    private void OnDestroy()
    {
        if(PinchZoom.instance) PinchZoom.instance.onCameraChange -= onCameraChange;
    }

    public void refreshUI() {


        // For example, on a 1920x1280 screen both ratios are 2, so a base scale of 0.5 becomes 1.
        scaleY = Screen.height / (float)defaultScreenHeight;
        scaleX = Screen.width / (float)defaultScreenWidth;
        // Only the first present component of exSprite, NewSprite and exSpriteFont is scaled, and
        // none is scaled when autoScale is false.
        if (spr != null && autoScale){
            spr.scale = new Vector2(scaleX * baseScaleX, scaleY * baseScaleY);
        }
        else if (nspr != null && autoScale){
            nspr.scaleX = scaleX * baseScaleX;
            nspr.scaleY = scaleY * baseScaleY;
        }
        else if (font != null && autoScale) {
            font.scale = new Vector2(scaleX * baseScaleX, scaleY * baseScaleY);
        }
        
        if(updateScreenPos && screenPos) {
            this.screenPos.x = percentScreenPosX * Screen.width;
            this.screenPos.y = percentScreenPosY * Screen.height;
        }

        if(onUIChange != null) onUIChange();
    }


    void onCameraChange() {
        refreshUI();
    }
}
