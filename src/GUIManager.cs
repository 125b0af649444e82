/*
 * Lays out the HUD from the screen resolution and drives the banner and end-of-level dialog
 * animations. Start finds the GameController. Init must then be called to pick size constants by
 * screen height and run LayoutGUI, which also records the dialog's resting scales. BannerVisible
 * and DialogVisible show their panels and start HOTween scale and colour tweens, and the
 * completion callbacks restore the recorded scales. The banner callback also hides the banner and
 * notifies the GameController.
 */
using UnityEngine;
using Holoville.HOTween;

public class GUIManager : MonoBehaviour {

    public UISlider powerPB;
    public UISprite hasteInd;
    public UISprite powerUpInd;
    public UISprite ghostInd;
    public UISprite antimatterInd;
    public UISprite evoIndicator;

    public UILabel hasteCounter;
    public UILabel ghostCounter;
    public UILabel powerUpCounter;
    public UILabel turnCounter;
    public UILabel powerCounter;

    public UIButton menuButton;
    public UIButton resetButton;

    public UIPanel bannerPanel;

    public UIPanel dialogPanel;
    public UISlicedSprite dialogBorder;
    public UILabel dialogText;
    public UIButton dialogNextBtn;
    public UILabel dialogNextBtnLabel;
    public UIButton dialogPrevBtn;
    public UILabel dialogPrevBtnLabel;
    public UIButton dialogMenuBtn;
    public UILabel bannerLabel;

    public UIAtlas sdAtlas;
    public UIAtlas hdAtlas;
    public UIAtlas referenceAtlas;

    public Vector3 cameraPositionIphone5;
    public Vector3 cameraPositionIphone;
    public Vector3 cameraPositionIpad;
    
    private float indicatorCounterPadding;
    private float topPadding;
    private float sidePadding;
    private float indicatorRowPadding;
    private float turnCounterHeight;
    private float bottomPadding;
    private float pbHeight;
    private float iconSize;
    private float ScreenWidth, ScreenHeight;

    private float smallFontSize;
    private float largeFontSize;
    private float indicatorSize;
    private float buttonSize;

    private Vector3 dialogTextResetLocalScale;
    private Vector3 dialogBorderResetLocalScale;

    private GameController gc;
    
    void Start() {

        // gc is only used by BannerCallback, to report that the banner effect has finished.
        gc = GameObject.Find("GameManager").GetComponent<GameController>();

    }

    /// <summary>
    /// Initialize the GUI
    /// </summary>
    public void Init() {

        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;

        // For iphone...
        buttonSize = Screen.height < 1024 ? 0.6f : 1f;
        // Screens shorter than 1024 pixels get smaller buttons and indicators, a different row
        // gap, and different turn counter and bottom offsets.
        indicatorSize = Screen.height < 1024 ? 32f : 48f;

        // Font sizes
        smallFontSize = 20;
        largeFontSize = 32;

        // Paddings
        topPadding = -45;
        sidePadding = 30;
        pbHeight = 50;
        indicatorRowPadding = Screen.height < 1024 ? -18 : 5;
        indicatorCounterPadding = 30;
        turnCounterHeight = Screen.height < 1024 ? -730f : -924;
        bottomPadding = Screen.height < 1024 ? 80 : 50;

        // Camera for ipad, iphone
        Camera.mainCamera.transform.position = cameraPositionIpad;

        // LayoutGUI reads every size field set above, so it has to run after them.
        LayoutGUI();

    }

    private void LayoutGUI() {

        // Set GUI root height
        gameObject.GetComponent<UIRoot>().manualHeight = (int)ScreenHeight;

        // On a 768-pixel-wide screen with 30 of side padding on each side, barWidth is 708.
        float barWidth = ScreenWidth - (2 * sidePadding);

        // GameObject.Find returns null when no object has this name, and the scale assignment
        // below would then throw.
        GameObject bg = GameObject.Find("bgd_pattern");

        // Change lighting for darkness
        Camera.main.backgroundColor = Color.black;

        // Change horizon to grid effect
        bg.transform.localScale = new Vector3(150, 1, 150);

        // Power bar
        powerPB.gameObject.transform.localPosition = new Vector3(-barWidth / 2, topPadding, 0);
        // The power bar starts empty and is sized to barWidth by pbHeight. Its Background child is
        // resized to match below.
        powerPB.sliderValue = 0f;
        powerPB.fullSize = new Vector2(barWidth, pbHeight);

        // The path selects the child named Background under the object that has the slider's name.
        GameObject pbBg = GameObject.Find(powerPB.name + "/Background");
        pbBg.transform.localScale = new Vector3(barWidth, pbHeight, 1);

        // Evo indicator
        evoIndicator.transform.localPosition = new Vector3(0, topPadding, 0);
        evoIndicator.transform.localScale = new Vector3(barWidth, pbHeight, 1);

        // Power counter
        powerCounter.transform.localPosition = new Vector3(0, topPadding, 0);
        powerCounter.transform.localScale = new Vector3(smallFontSize, smallFontSize, 1);

        // The four indicators are spaced a third of the bar apart from its left end. With barWidth
        // 708 they sit at x -354, -118, 118 and 354, the last on the bar's right edge.
        float indicatorXSize = barWidth / 3;
        // On a short screen this gives -45 - 50 + 18 = -77, and on a tall one -45 - 50 - 5 = -100.
        float indicatorYPos = topPadding - pbHeight - indicatorRowPadding;
        float indicatorXPos = -(barWidth / 2);

        // Indicators
        hasteInd.transform.localPosition = new Vector3(indicatorXPos, indicatorYPos, 0);
        hasteInd.transform.localScale = new Vector3(indicatorSize, indicatorSize, 1);
        // Only the haste counter also adds half of its indicator's scaled width to the offset. The
        // ghost and power-up counters add just indicatorCounterPadding.
        hasteCounter.transform.localPosition = new Vector3(indicatorXPos + indicatorCounterPadding + (hasteInd.transform.localScale.x / 2), indicatorYPos, 0);
        hasteCounter.transform.localScale = new Vector3(largeFontSize, largeFontSize, 1);

        ghostInd.transform.localPosition = new Vector3(indicatorXPos + indicatorXSize, indicatorYPos, 0);
        ghostInd.transform.localScale = new Vector3(indicatorSize, indicatorSize, 1);
        ghostCounter.transform.localPosition = new Vector3(indicatorXPos + indicatorXSize + indicatorCounterPadding, indicatorYPos, 0);
        ghostCounter.transform.localScale = new Vector3(largeFontSize, largeFontSize, 1);

        powerUpInd.transform.localPosition = new Vector3(indicatorXPos + (2 * indicatorXSize), indicatorYPos, 0);
        powerUpInd.transform.localScale = new Vector3(indicatorSize, indicatorSize, 1);
        powerUpCounter.transform.localPosition = new Vector3(indicatorXPos + (2 * indicatorXSize) + indicatorCounterPadding, indicatorYPos, 0);
        powerUpCounter.transform.localScale = new Vector3(largeFontSize, largeFontSize, 1);

        antimatterInd.transform.localPosition = new Vector3(indicatorXPos + (3 * indicatorXSize), indicatorYPos, 0);
        antimatterInd.transform.localScale = new Vector3(indicatorSize, indicatorSize, 1);

        // Turn counter
        turnCounter.transform.localPosition = new Vector3(0, turnCounterHeight, 0);
        turnCounter.transform.localScale = new Vector3(largeFontSize, largeFontSize, 1);


        // Buttons
        menuButton.transform.localPosition = new Vector3(0 - (80 / buttonSize), -(ScreenHeight - bottomPadding), 0);
        menuButton.transform.localScale = new Vector3(buttonSize, buttonSize, 1);
        resetButton.transform.localPosition = new Vector3(0 + (80 / buttonSize), -(ScreenHeight - bottomPadding), 0);
        resetButton.transform.localScale = new Vector3(buttonSize, buttonSize, 1);


        // These scales are taken after layout, and the dialog tweens return to them. Until Init
        // has run they are zero vectors.
        dialogTextResetLocalScale = dialogText.transform.localScale;
        dialogBorderResetLocalScale = dialogBorder.transform.localScale;

    }

    /// <summary>
    /// te.parms[0] is the start scale passed to OnComplete when the banner was shown. Restoring it
    /// and the white colour readies the label for its next showing, before the banner is hidden and
    /// the GameController is told.
    /// </summary>
    private void BannerCallback(TweenEvent te) {

        bannerLabel.color = Color.white;
        bannerLabel.transform.localScale = (Vector3)te.parms[0];

        BannerVisible = false;
        gc.TimeoutEffectComplete();
    }

    private void DialogTextComplete() {
        dialogText.transform.localScale = dialogTextResetLocalScale;
    }


    private void DialogBorderComplete() {
        dialogBorder.transform.localScale = dialogBorderResetLocalScale;
    }

    /// <summary>
    /// Setting this to true while the banner is already shown starts another pair of tweens from
    /// the current, already enlarged scale.
    /// </summary>
    public bool BannerVisible {

        get { return bannerPanel.gameObject.activeSelf; }
        set {
            bannerPanel.gameObject.SetActive(value);

            if (value) {

                Vector3 startLocalScale = bannerLabel.transform.localScale;

                // The relative tween adds 20 to x and y over 1.5 s while the colour tween below
                // goes to red. Only the scale tween carries the callback.
                HOTween.To(bannerLabel.transform,
                    1.5f,
                    new TweenParms()
                    .Prop("localScale", new Vector3(20, 20, 0), true)
                    .OnComplete(BannerCallback, startLocalScale)
                );

                HOTween.To(bannerLabel,
                    1.5f,
                    new TweenParms()
                    .Prop("color", Color.red)
                );
            }

        }

    }


    public bool DialogVisible {

        get { return dialogPanel.gameObject.activeSelf; }
        set {

            dialogPanel.gameObject.SetActive(value);

            if (value) {

                // Both scales are reset before tweening, so a pop interrupted by an earlier
                // showing does not start from an enlarged size.
                dialogText.transform.localScale = dialogTextResetLocalScale;
                dialogBorder.transform.localScale = dialogBorderResetLocalScale;

                // Two yoyo loops grow and shrink back: the text adds 30 over 0.1 s per leg and the
                // border adds 60 over 0.05 s. The completion handlers then set the recorded scales
                // exactly.
                HOTween.To(dialogText.transform,
                    0.1f,
                    new TweenParms()
                    .Prop("localScale", new Vector3(30, 30, 0), true)
                    .Loops(2, LoopType.Yoyo)
                    .OnComplete(DialogTextComplete)
                );

                HOTween.To(dialogBorder.transform,
                    0.05f,
                    new TweenParms()
                    .Prop("localScale", new Vector3(60, 60, 0), true)
                    .Loops(2, LoopType.Yoyo)
                    .OnComplete(DialogBorderComplete)
                );

                // PlayerPrefs.GetInt returns 0 when the key is missing, which leaves Next enabled
                // and Previous disabled. Next is enabled below level 10 and Previous above level
                // 1.
                int currentLevel = PlayerPrefs.GetInt("currentLevel");

                dialogNextBtn.isEnabled = currentLevel < 10;
                dialogNextBtnLabel.color = currentLevel < 10 ? Color.white : Color.grey;

                dialogPrevBtn.isEnabled = currentLevel > 1;
                dialogPrevBtnLabel.color = currentLevel > 1 ? Color.white : Color.grey;
                dialogText.text = DialogTitle;

                // Only the exact title Level Complete! is shown in white, and any other title is
                // yellow.
                dialogText.color = DialogTitle == "Level Complete!" ? Color.white : Color.yellow;
            }

        }

    }

    /// <summary>
    /// DialogVisible reads this when it is set to true, so it must be assigned before that.
    /// </summary>
    public string DialogTitle {

        get; set;

    }
}
