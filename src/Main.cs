/*
 * Runs the game's scene flow from one MonoBehaviour: the map menus, the option, ranking and quit
 * dialogs, hints, and four mission kinds (text, multiple choice, photo, AR). Start looks up every
 * UI object, camera and AR component by name while each is still active, then hides it, and starts
 * the background music. Each mission start locks map and menu input, loads the inlay image and
 * texts, and shows its dialog. Submit methods check the answer against the '|'-separated
 * StaticVars.missionAnswer, halve or zero StaticVars.missionPoints, and finish, directly or
 * through an End method, in MissionDoneDialog, which scores, posts the result and unlocks input
 * again. Shared state sits in StaticVars and in the private fields below, and
 * InverseInteractionState flips rather than sets, so its calls must come in pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;

/// <summary>
/// Main components
/// onlineMapComponent
/// timerComponent
///
/// cameraMap
/// processing
/// canvas
///
/// uiInteraction
///
/// menuButtons
/// topBar
/// bottomBar
///
/// optionsDialog
/// optionsDialogMusicToggle
/// optionsDialogEndGame* not functional
///
/// rankingDialog
/// rankingPositionText
/// rankingTeamNameText
/// rankingScoreText
///
/// distanceDialog
///
/// cameraVideo
/// videoPlane
/// scrMedia
///
/// hintVideoNumber
///
/// hintMessageDialog
/// hintMessageText
/// hintFullScreenButton
///
/// imageInlayFullScreen
/// InlayImageFullScreen-Button
/// imageInlayFullScreenImage
/// BackToDialogFullScreen-Button
///
/// gameFinalDialog
/// gameFinalMessage
///
/// missionSuccessfullDialog
/// missionFailDialog**
///
/// missionTextDialog**
/// missionTextHintButton
/// missionTextSubmitButton
/// missionTextInput
///
/// missionMCDialog**
/// missionMCHintButton
/// missionMCSubmitButton
/// missionMCAnswerLabel[]
/// missionMCAnswerToggle[]
///
/// missionPhotoDialog**
/// missionPhotoButton
/// missionPhotoButtonText
///
/// missionPhotoButtons
/// missionPhotoCamera
/// missionPhotoShutterButton
/// missionPhotoSubmitDialog
///
/// missionPhotoRewardDialog**
/// missionPhotoRewardMessage
///
/// missionARDialog**
/// missionARButtonText
///
/// missionARButtons
///
/// playButton
/// scanToggle
/// placeToggle
/// playToggle
/// guidanceText
///
/// cameraAR
/// arSession
/// trackables
/// raycastManager
///
/// missionARSafeDialog**
/// missionARMoonBaseDialog**
/// missionARBankInputDialog**
/// missionARCarInputDialog**
/// missionARContainerInputDialog**
///
/// cameraARDebug* used to prevent ARFoundation running its own prefabs
/// !!!deprecated ARDebugCamera after switching to seperate prefabs
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// Fetched from this same GameObject in Start; MissionDoneDialog uses it to switch the map
    /// markers to their semifinal and final states.
    /// </summary>
    private OnlineMap onlineMapComponent = null;
    /// <summary>
    /// Also fetched from this GameObject; its gameFinalTimerTriggered flag stops a second final
    /// alert, and QuitGameSubmit calls its GameEnd coroutine.
    /// </summary>
    private Timer timerComponent = null;

    private GameObject cameraMap;
    private GameObject processing;
    private GameObject canvas;

    public Text teamName;
    public Text score;

    /// <summary>
    /// Renderer of the "Tileset map" object; SetMenuActiveState turns it off together with the map
    /// camera while a full-screen camera view is in use.
    /// </summary>
    private Renderer tilesetMap;

    /// <summary>
    /// GraphicRaycaster on the Canvas. Turning it off blocks every click on the canvas UI, which
    /// locks input while an answer is checked; a retry path or MissionDoneDialog turns it back on.
    /// </summary>
    [HideInInspector] public GraphicRaycaster uiInteraction;

    public Button[] menuButtons;
    public GameObject topBar;
    public GameObject bottomBar;

    public GameObject optionsDialog;
    public Toggle optionsDialogMusicToggle;
    private GameObject rankingDialog;
    private Text rankingPositionText;
    private Text rankingTeamNameText;
    private Text rankingScoreText;

    private GameObject quitDialog;
    private InputField quitInput;
    private Button quitSubmit;

    private OnlineMapsControlBase onlineMapsControlBase;
    /// <summary>
    /// Box collider on the tileset object, flipped together with the map's allowUserControl in
    /// InverseInteractionState so the map reacts to touches only while no dialog is open.
    /// </summary>
    private BoxCollider onlineMapsMarkerCollider;

    public GameObject distanceDialog;

    private GameObject cameraVideo;
    private GameObject videoPlane;
    private MediaPlayerCtrl scrMedia = null;

    /// <summary>
    /// Y position used for dialogs that sit at the top of full-screen photo and AR views. ShowHint
    /// places the hint there and, for AR, moves the mission input dialog down to 465 - 165 = 300 so
    /// the two do not overlap.
    /// </summary>
    private float dialogTopPosition = 475f;
    private float dialogTopPositionOffset = 165f;
    /// <summary>
    /// Index into StaticVars.videoHintFilename, advanced on each hint video and wrapped back to 0
    /// once it passes 2, so the videos repeat in the order 0, 1, 2, 0.
    /// </summary>
    private int hintVideoNumber = 0;
    private GameObject hintMessageDialog;
    private RectTransform hintMessageDialogRectTransform;
    private Text hintMessageText;
    private RectTransform hintMessageTextRectTransform;
    private GameObject hintFullScreenButton;

    private GameObject imageInlayFullScreen;
    private GameObject imageInlayFullScreenCloseButton;
    private RawImage imageInlayFullScreenImage;
    private GameObject backToDialogFullScreenButton;

    private GameObject gameFinalDialog;
    private Text gameFinalMessage;
    private AudioClip gameFinalAudio;

    public GameObject missionSuccessfullDialog;
    public GameObject missionFailDialog;

    private AudioClip missionFailAudio;
    private AudioClip missionSuccesAudio;

    private GameObject missionTextDialog;
    private GameObject missionTextHintButton;
    private Image missionTextBackgroundImage;
    private RawImage missionTextImage;
    private Text missionTextTitle;
    private Text missionTextQuestion;
    private InputField missionTextInput;
    private Button missionTextSubmitButton;

    private GameObject missionMCDialog;
    private GameObject missionMCHintButton;
    private Image missionMCBackgroundImage;
    private RawImage missionMCImage;
    private Text missionMCTitle;
    private Text missionMCQuestion;
    /// <summary>
    /// Four labels and four toggles, filled in Start; index i matches the object named
    /// MissionMC-(i+1), and MissionMCSubmit reads that number back from the toggle's name.
    /// </summary>
    private Text[] missionMCAnswerLabel;
    private Toggle[] missionMCAnswerToggle;
    private Button missionMCSubmitButton;

    private GameObject missionPhotoDialog;
    private Button missionPhotoButton;
    private Text missionPhotoButtonText;
    private RawImage missionPhotoImage;
    private Text missionPhotoTitle;
    private Text missionPhotoQuestion;
    public GameObject missionPhotoButtons;
    public GameObject missionPhotoCamera;
    public GameObject missionPhotoShutterButton;
    public GameObject missionPhotoSubmitDialog;

    private GameObject missionPhotoRewardDialog;
    private Text missionPhotoRewardMessage;

    private GameObject missionARDialog;
    private GameObject missionARQuitDialog;
    private Button missionARQuitButtonYes;
    private Button missionARQuitButtonNo;
    private GameObject missionARQuitButton;
    private Button missionARQuitButtonComponent;
    private Button missionARButton;
    private Text missionARButtonText;
    private RawImage missionARImage;
    private Text missionARTitle;
    private Text missionARQuestion;
    private GameObject missionARButtons;

    private GameObject playButton;
    private Toggle scanToggle;
    private Toggle placeToggle;
    private Toggle playToggle;
    private Text guidanceText;
    /// <summary>
    /// Set by MissionARPlaceButton and cleared on a new start or a rescan. ARPlacement places a
    /// mesh only while it is true, and a second Place press does nothing until it is cleared.
    /// </summary>
    private bool missionARPlaceOnetime = false;

    private GameObject ARCamera;
    private GameObject directionalLight;
    private ARSession arSession;
    private GameObject trackables;
    private ARRaycastManager raycastManager;

    private GameObject missionARSafeDialog;
    private GameObject missionARSafeRescanDialog;
    private Button missionARSafeRescanButtonYes;
    private Button missionARSafeRescanButtonNo;
    /// <summary>
    /// Public but hidden from the Inspector; found by name in Start like the other fields.
    /// </summary>
    [HideInInspector] public GameObject missionARSafeRescanButton;
    private Button missionARSafeRescanButtonComponent;
    private Image missionARSafeBackgroundImage;
    private Text missionARSafeMessage;

    private GameObject missionARDecoderInputDialog;
    private Image missionARDecoderBackgroundImage;
    private InputField missionARDecoderInputField;

    private GameObject missionARMoonBaseDialog;
    [HideInInspector] public Text missionARMoonBaseTimer;
    [HideInInspector] public GameObject missionARMoonBaseBombIcon;

    private GameObject missionARBankInputDialog;
    private Image missionARBankBackgroundImage;
    private InputField missionARBankInputField;

    private GameObject missionARCarInputDialog;
    private Image missionARCarBackgroundImage;
    private InputField missionARCarInputField;

    private GameObject missionARContainerInputDialog;
    private Image missionARContainerBackgroundImage;
    private InputField missionARContainerInputField;

    private GameObject cameraARDebug;

    /// <summary>
    /// Start > In order of placement in Unity Hierarchy
    ///
    /// </summary>
    void Start()
    {
        //Dynamically add AndroidPermissionRequest script
        GameObject.Find("Processing").AddComponent<AndroidPermissionRequest>();

        // Frees assets that nothing references any more before this scene loads its own clips and
        // textures.
        Resources.UnloadUnusedAssets();
        //Components
        onlineMapComponent = GetComponent<OnlineMap>();
        // Both components must sit on the same GameObject as this script, or GetComponent returns
        // null and the later marker and game-end calls throw.
        timerComponent = GetComponent<Timer>();

        //Game objects
        cameraMap = GameObject.Find("Camera2D-Map");
        // Components added at runtime (MeshPosition, MeshRotate, SafeEntryCode, MoonBase, Bank) go
        // onto this object, but later code looks them up with GetComponent on this script's own
        // GameObject, so this script is expected to sit on the "Processing" object.
        processing = GameObject.Find("Processing");
        canvas = GameObject.Find("Canvas");

        //Start background music
        StaticVars.audioSource[0].clip = Resources.Load<AudioClip>("Audio/MusicGeneral");
        // audioSource[0] carries the looping music and audioSource[1] the one-shot effects played
        // by MissionResultSound and GameFinalAlert.
        StaticVars.audioSource[0].loop = true;
        StaticVars.audioSource[0].Play();

        gameFinalAudio = Resources.Load<AudioClip>("Audio/FinalAlert");
        missionFailAudio = Resources.Load<AudioClip>("Audio/Fail");
        missionSuccesAudio = Resources.Load<AudioClip>("Audio/Succes");

        uiInteraction = GameObject.Find("Canvas").GetComponent<GraphicRaycaster>();

        //Options UI
        quitDialog = GameObject.Find("QuitDialog");
        // GameObject.Find returns only active objects, so each dialog's children are looked up
        // before that dialog is hidden; moving a SetActive(false) above a Find for one of its
        // children would make that Find return null.
        quitInput = GameObject.Find("QuitInput-InputField").GetComponent<InputField>();
        quitSubmit = GameObject.Find("QuitSubmit-Button").GetComponent<Button>();
        // Kept off until QuitGameInputFieldValueChange sees at least eight characters.
        quitSubmit.interactable = false;
        GameObject.Find("Quit-RawImage").GetComponent<RawImage>().texture = StaticVars.defaultImageTexture;
        quitDialog.SetActive(false);

        rankingDialog = GameObject.Find("RankingDialog");
        rankingPositionText = GameObject.Find("RankingPosition-Text").GetComponent<Text>();
        rankingTeamNameText = GameObject.Find("RankingTeamName-Text").GetComponent<Text>();
        rankingScoreText = GameObject.Find("RankingScore-Text").GetComponent<Text>();
        GameObject.Find("RankingDialog-RawImage").GetComponent<RawImage>().texture = StaticVars.defaultImageTexture;
        rankingDialog.SetActive(false);

        cameraVideo = GameObject.Find("Camera2D-Video");
        cameraVideo.GetComponent<Camera>().orthographicSize = StaticVars.orthoSize;
        videoPlane = GameObject.Find("VideoPlane");
        // The plane spans the screen width and takes its height from the video's aspect ratio; for
        // example a width of 1600 with a videoRatio of 1.6 gives a height of 1000.
        videoPlane.transform.localScale = new Vector3(StaticVars.screenResolution.x, (StaticVars.screenResolution.x / StaticVars.videoRatio), 1f);
        scrMedia = GetComponent<MediaPlayerCtrl>();
        // The video camera and plane stay hidden until HintVideo(true) turns them on.
        cameraVideo.SetActive(false);
        videoPlane.SetActive(false);

        hintMessageDialog = GameObject.Find("HintMessageDialog");
        hintMessageDialogRectTransform = hintMessageDialog.GetComponent<RectTransform>();
        hintMessageText = GameObject.Find("HintMessage-Text").GetComponent<Text>();
        // Both rect transforms are kept so ShowHint can resize the dialog and its text for each
        // mission kind.
        hintMessageTextRectTransform = GameObject.Find("HintMessage-Text").GetComponent<RectTransform>();
        hintMessageDialog.SetActive(false);
        hintFullScreenButton = GameObject.Find("HintFullScreen-Button");
        // Shown only inside the full-screen photo and AR views, where it opens the hint.
        hintFullScreenButton.SetActive(false);

        imageInlayFullScreen = GameObject.Find("ImageInlayFullScreen");
        imageInlayFullScreenCloseButton = GameObject.Find("ImageInlayFullScreen-Button");
        imageInlayFullScreenImage = GameObject.Find("ImageInlayFullScreen-RawImage").GetComponent<RawImage>();
        imageInlayFullScreen.SetActive(false);
        backToDialogFullScreenButton = GameObject.Find("BackToDialogFullScreen-Button");
        // Shown only inside the full-screen photo and AR views, where it pauses the mission
        // through BackToDialogFullScreen.
        backToDialogFullScreenButton.SetActive(false);

        gameFinalDialog = GameObject.Find("GameFinalDialog");
        gameFinalMessage = GameObject.Find("GameFinalMessage-Text").GetComponent<Text>();
        gameFinalDialog.SetActive(false);

        missionTextDialog = GameObject.Find("MissionText");
        missionTextHintButton = GameObject.Find("MissionTextHint-Button");
        missionTextBackgroundImage = GameObject.Find("MissionText-Image").GetComponent<Image>();
        missionTextImage = GameObject.Find("MissionText-RawImage").GetComponent<RawImage>();
        missionTextTitle = GameObject.Find("MissionTextTitle-Text").GetComponent<Text>();
        missionTextQuestion = GameObject.Find("MissionTextQuestion-Text").GetComponent<Text>();
        missionTextInput = GameObject.Find("MissionText-InputField").GetComponent<InputField>();
        missionTextSubmitButton = GameObject.Find("MissionText-Button").GetComponent<Button>();
        missionTextDialog.SetActive(false);

        missionMCDialog = GameObject.Find("MissionMC");
        missionMCHintButton = GameObject.Find("MissionMCHint-Button");
        missionMCBackgroundImage = GameObject.Find("MissionMC-Image").GetComponent<Image>();
        missionMCImage = GameObject.Find("MissionMC-RawImage").GetComponent<RawImage>();
        missionMCTitle = GameObject.Find("MissionMCTitle-Text").GetComponent<Text>();
        missionMCQuestion = GameObject.Find("MissionMCQuestion-Text").GetComponent<Text>();
        // The labels and toggles are looked up by their numbered names, and the number in each
        // toggle's name is what MissionMCSubmit compares with the correct answer.
        missionMCAnswerLabel = new Text[4];
        missionMCAnswerLabel[0] = GameObject.Find("MissionMC-1-Label").GetComponent<Text>();
        missionMCAnswerLabel[1] = GameObject.Find("MissionMC-2-Label").GetComponent<Text>();
        missionMCAnswerLabel[2] = GameObject.Find("MissionMC-3-Label").GetComponent<Text>();
        missionMCAnswerLabel[3] = GameObject.Find("MissionMC-4-Label").GetComponent<Text>();
        missionMCAnswerToggle = new Toggle[4];
        missionMCAnswerToggle[0] = GameObject.Find("MissionMC-1-Toggle").GetComponent<Toggle>();
        missionMCAnswerToggle[1] = GameObject.Find("MissionMC-2-Toggle").GetComponent<Toggle>();
        missionMCAnswerToggle[2] = GameObject.Find("MissionMC-3-Toggle").GetComponent<Toggle>();
        missionMCAnswerToggle[3] = GameObject.Find("MissionMC-4-Toggle").GetComponent<Toggle>();
        missionMCSubmitButton = GameObject.Find("MissionMC-Button").GetComponent<Button>();
        missionMCDialog.SetActive(false);

        missionPhotoDialog = GameObject.Find("MissionPhoto");
        missionPhotoButton = GameObject.Find("MissionPhoto-Button").GetComponent<Button>();
        missionPhotoButtonText = GameObject.Find("MissionPhoto-Text").GetComponent<Text>();
        missionPhotoImage = GameObject.Find("MissionPhoto-RawImage").GetComponent<RawImage>();
        missionPhotoTitle = GameObject.Find("MissionPhotoTitle-Text").GetComponent<Text>();
        missionPhotoQuestion = GameObject.Find("MissionPhotoQuestion-Text").GetComponent<Text>();
        missionPhotoDialog.SetActive(false);

        missionPhotoRewardDialog = GameObject.Find("MissionPhotoRewardDialog");
        missionPhotoRewardMessage = GameObject.Find("MissionPhotoRewardMessage-Text").GetComponent<Text>();
        missionPhotoRewardDialog.SetActive(false);

        missionARDialog = GameObject.Find("MissionARDialog");
        missionARButton = GameObject.Find("MissionAR-Button").GetComponent<Button>();
        missionARButtonText = GameObject.Find("MissionAR-Text").GetComponent<Text>();
        missionARImage = GameObject.Find("MissionAR-RawImage").GetComponent<RawImage>();
        missionARTitle = GameObject.Find("MissionARTitle-Text").GetComponent<Text>();
        missionARQuestion = GameObject.Find("MissionARQuestion-Text").GetComponent<Text>();
        missionARDialog.SetActive(false);

        missionARButtons = GameObject.Find("MissionARButtons");

        // playButton and playToggle refer to the same object: the GameObject is shown or hidden,
        // while the Toggle's isOn is reset on each AR start.
        playButton = GameObject.Find("Play-Toggle");
        scanToggle = GameObject.Find("Scan-Toggle").GetComponent<Toggle>();
        placeToggle = GameObject.Find("Place-Toggle").GetComponent<Toggle>();
        playToggle = GameObject.Find("Play-Toggle").GetComponent<Toggle>();
        guidanceText = GameObject.Find("GuidanceMessage-Text").GetComponent<Text>();

        // Hidden only after the scan, place and play toggles and the guidance text inside it have
        // been found.
        missionARButtons.SetActive(false);

        missionARQuitDialog = GameObject.Find("MissionARQuitDialog");
        missionARQuitButtonYes = GameObject.Find("MissionARQuitYes-Button").GetComponent<Button>();
        missionARQuitButtonNo = GameObject.Find("MissionARQuitNo-Button").GetComponent<Button>();
        // Yes and No share one handler, which tells them apart by the name of the selected button.
        missionARQuitButtonYes.onClick.AddListener(MissionARQuitSubmit);
        missionARQuitButtonNo.onClick.AddListener(MissionARQuitSubmit);
        missionARQuitDialog.SetActive(false);

        missionARQuitButton = GameObject.Find("MissionARQuit-Button");
        missionARQuitButtonComponent = missionARQuitButton.GetComponent<Button>();
        // The quit button stays hidden until MissionARPlayButton shows it.
        missionARQuitButtonComponent.onClick.AddListener(MissionARQuitDialog);
        missionARQuitButton.SetActive(false);

        missionARSafeDialog = GameObject.Find("MissionARSafe");
        missionARSafeBackgroundImage = GameObject.Find("MissionARSafe-Image").GetComponent<Image>();
        missionARSafeMessage = GameObject.Find("MissionARSafeMessage-Text").GetComponent<Text>();
        missionARSafeDialog.SetActive(false);
        missionARSafeRescanDialog = GameObject.Find("MissionARSafeRescanDialog");
        missionARSafeRescanButtonYes = GameObject.Find("MissionARSafeRescanYes-Button").GetComponent<Button>();
        missionARSafeRescanButtonNo = GameObject.Find("MissionARSafeRescanNo-Button").GetComponent<Button>();
        // As with the quit dialog, both answers go to one handler that reads the selected button's
        // name.
        missionARSafeRescanButtonYes.onClick.AddListener(MissionARSafeRescanSubmit);
        missionARSafeRescanButtonNo.onClick.AddListener(MissionARSafeRescanSubmit);
        missionARSafeRescanDialog.SetActive(false);
        missionARSafeRescanButton = GameObject.Find("MissionARSafeRescan-Button");
        missionARSafeRescanButtonComponent = missionARSafeRescanButton.GetComponent<Button>();
        // The rescan button is shown only for the safe missions, once play has started.
        missionARSafeRescanButtonComponent.onClick.AddListener(MissionARSafeRescanDialog);
        missionARSafeRescanButton.SetActive(false);

        missionARDecoderInputDialog = GameObject.Find("MissionARDecoder");
        missionARDecoderBackgroundImage = GameObject.Find("MissionARDecoder-Image").GetComponent<Image>();
        missionARDecoderInputField = GameObject.Find("MissionARDecoder-InputField").GetComponent<InputField>();
        missionARDecoderInputDialog.SetActive(false);

        missionARMoonBaseDialog = GameObject.Find("MissionARMoonBase");
        missionARMoonBaseTimer = GameObject.Find("MissionARMoonBaseTimer-Text").GetComponent<Text>();
        missionARMoonBaseBombIcon = GameObject.Find("MissionARMoonBaseBombIcon-Image");
        missionARMoonBaseDialog.SetActive(false);

        missionARBankInputDialog = GameObject.Find("MissionARBank");
        missionARBankBackgroundImage = GameObject.Find("MissionARBank-Image").GetComponent<Image>();
        missionARBankInputField = GameObject.Find("MissionARBank-InputField").GetComponent<InputField>();
        missionARBankInputDialog.SetActive(false);

        missionARCarInputDialog = GameObject.Find("MissionARCar");
        missionARCarBackgroundImage = GameObject.Find("MissionARCar-Image").GetComponent<Image>();
        missionARCarInputField = GameObject.Find("MissionARCar-InputField").GetComponent<InputField>();
        missionARCarInputDialog.SetActive(false);

        missionARContainerInputDialog = GameObject.Find("MissionARContainer");
        missionARContainerBackgroundImage = GameObject.Find("MissionARContainer-Image").GetComponent<Image>();
        missionARContainerInputField = GameObject.Find("MissionARContainer-InputField").GetComponent<InputField>();
        missionARContainerInputDialog.SetActive(false);

        cameraARDebug = GameObject.Find("Camera3D-AR-DEBUG");
        Destroy(cameraARDebug);

        teamName.text = StaticVars.teamName;
        // Shows the team name and running score carried over in StaticVars.
        score.text = StaticVars.totalScore.ToString();

        tilesetMap = GameObject.Find("Tileset map").GetComponent<Renderer>();

        onlineMapsControlBase = OnlineMapsControlBase.instance;
        // The tileset's collider is flipped with map control in InverseInteractionState.
        onlineMapsMarkerCollider = GameObject.Find("Tileset map").GetComponent<BoxCollider>();

        ARCamera = GameObject.Find("ARCamera");
        directionalLight = GameObject.Find("Directional light");
        // The directional light is lit only while an AR mission is running.
        directionalLight.SetActive(false);
        arSession = GameObject.Find("AR Session").GetComponent<ARSession>();
        trackables = GameObject.Find("Trackables");
        raycastManager = GameObject.Find("AR Session Origin").GetComponent<ARRaycastManager>();
        // The AR camera and session stay off until MissionARStartGame; like the dialogs, they are
        // found before being turned off.
        ARCamera.SetActive(false);
        arSession.enabled = false;
    }

    private void SetMenuActiveState(bool active)
    {
        // Hides or shows the map camera, the tile renderer and both menu bars at once; passing
        // false clears the screen for a full-screen camera view.
        cameraMap.SetActive(active);
        tilesetMap.enabled = active;
        topBar.SetActive(active);
        bottomBar.SetActive(active);
    }

    private void InverseInteractionState()
    {
        // Every value here is inverted rather than set, so calls must come in pairs: a mission
        // start flips menus and the map off and MissionDoneDialog flips them back, while one
        // unpaired call leaves the menus locked with no dialog open.
        StaticVars.messagePopUpAvailable = !StaticVars.messagePopUpAvailable;

        foreach (Button button in menuButtons)
        {
            // Each button is inverted on its own, so a button whose state already differed from
            // the others stays out of step after each call.
            button.interactable = !button.interactable;
        }

        onlineMapsControlBase.allowUserControl = !onlineMapsControlBase.allowUserControl;
        onlineMapsMarkerCollider.enabled = !onlineMapsMarkerCollider.enabled;
    }

    public void MenuBottomButtonEvents()
    {
        // The same handler is wired to the open and close buttons, and the clicked button's name
        // decides which dialog to toggle; a name not in the switch still reaches the interaction
        // toggle below.
        string menuButtonSelected = EventSystem.current.currentSelectedGameObject.name;

        switch (menuButtonSelected)
        {
            //Options Dialog
            case "OptionsOpen-Button":
                optionsDialog.SetActive(!optionsDialog.activeSelf);
                break;

            case "OptionsDialogClose-Button":
                optionsDialog.SetActive(!optionsDialog.activeSelf);
                break;

            //Ranking Dialog
            case "RankingOpen-Button":
                rankingDialog.SetActive(!rankingDialog.activeSelf);
                // The ranking request starts after the dialog is shown, so the dialog opens empty
                // and fills in when the server answers.
                StartCoroutine(ShowRanking());
                break;

            case "RankingDialogClose-Button":
                rankingDialog.SetActive(!rankingDialog.activeSelf);
                break;

            //Quit Dialog
            case "QuitOpen-Button":
                quitDialog.SetActive(!quitDialog.activeSelf);
                break;

            case "QuitDialogClose-Button":
                quitDialog.SetActive(!quitDialog.activeSelf);
                break;
        }

        //InverseInteractionState needs to come last due to optionsDialog being set active to false causing the button EventSystem to return and not call this function
        InverseInteractionState();
    }

    private IEnumerator ShowRanking()
    {
        // Cleared first, so old rows do not remain and a failed request leaves the columns empty.
        rankingPositionText.text = "";
        rankingTeamNameText.text = "";
        rankingScoreText.text = "";

        string data = StaticVars.gameID;
        string url = StaticVars.urlBase + StaticVars.urlRanking;

        WWWForm wwwForm = new WWWForm();
        // The game ID is posted in a single form field named "data".
        wwwForm.AddField("data", data);

        WWW www = new WWW(url, wwwForm);
        yield return www;

        // On a request error nothing is written, so the dialog stays blank.
        if (string.IsNullOrEmpty(www.error))
        {
            JsonObject jsonObject = JsonUtility.FromJson<JsonObject>(www.text);

            int i = 0;

            foreach (JsonKeysHighscore keyHighscore in jsonObject.highscore)
            {
                // The row whose id matches this game is wrapped in yellow rich-text tags, opened
                // and closed in all three columns so the columns stay aligned line by line.
                if (keyHighscore.id == StaticVars.gameID)
                {
                    rankingPositionText.text += "<color=yellow>";
                    rankingTeamNameText.text += "<color=yellow>";
                    rankingScoreText.text += "<color=yellow>";
                }

                // From the eleventh entry on (i = 10 and up), each row is preceded by an extra
                // empty line in all three columns, keeping the three texts in step.
                if (i > 9)
                {
                    rankingPositionText.text += "\n";
                    rankingTeamNameText.text += "\n";
                    rankingScoreText.text += "\n";
                }

                rankingPositionText.text += keyHighscore.pos + "\n";
                rankingTeamNameText.text += keyHighscore.teamname + "\n";
                rankingScoreText.text += keyHighscore.totalpoints + "\n";

                if (keyHighscore.id == StaticVars.gameID)
                {
                    rankingPositionText.text += "</color>";
                    rankingTeamNameText.text += "</color>";
                    rankingScoreText.text += "</color>";
                }

                i++;
            }
        }
    }

    public void OptionsDialogMusicToggle()
    {
        // Play after Stop starts the music track again from its beginning.
        if (optionsDialogMusicToggle.isOn)
        {
            StaticVars.audioSource[0].Play();
        }
        else
        {
            StaticVars.audioSource[0].Stop();
        }
    }

    public void OptionsDialogEndGame()
    {
    }

    private IEnumerator MissionDoneDialog(bool succes)
    {
        // Any open hint is closed before the result is shown.
        hintMessageDialog.SetActive(false);

        if (succes)
        {
            missionSuccessfullDialog.SetActive(true);

            // The result dialog is shown for three seconds before scoring continues.
            yield return new WaitForSeconds(3f);

            missionSuccessfullDialog.SetActive(false);
        }
        else
        {
            missionFailDialog.SetActive(true);

            yield return new WaitForSeconds(3f);

            missionFailDialog.SetActive(false);
        }

        // Photo missions skip both scoring and posting here; PhotoRewardAlert adds photo points on
        // its own.
        if (StaticVars.missionType != "photo")
        {
            // On failure paths the points were already set to 0, so this adds nothing. For
            // example, a text mission worth 100 solved after one wrong try without a hint adds 50.
            StaticVars.totalScore += StaticVars.missionPoints;
            score.text = StaticVars.totalScore.ToString();
        }

        if (StaticVars.missionType != "photo")
        {
            // The result is posted as gameID|missionID|points in the "data" field; the coroutine
            // waits for the request but does not read the reply.
            string data = StaticVars.gameID + "|" + StaticVars.missionID + "|" + StaticVars.missionPoints;
            string url = StaticVars.urlBase + StaticVars.urlMissionResult;

            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("data", data);

            WWW www = new WWW(url, wwwForm);
            yield return www;
        }

        // Undoes the InverseInteractionState call made by the mission's start method, and
        // re-enables the canvas raycaster that the submit path turned off.
        InverseInteractionState();
        uiInteraction.enabled = true;

        // The remaining-missions count drives the semifinal and final map states below.
        StaticVars.missionsRemaining -= 1;

        // Fires once, when two missions remain, unless the timer has already triggered the final;
        // semifinalEnabled keeps it from firing again.
        if (!StaticVars.semifinalEnabled && StaticVars.missionsRemaining == 2 && !timerComponent.gameFinalTimerTriggered)
        {
            StaticVars.semifinalEnabled = true;

            // GameFinalAlert flips interaction off and back on itself, so starting it after the
            // flip above keeps the pairs balanced.
            StartCoroutine(GameFinalAlert(true));
            onlineMapComponent.SetSemiFinalMarkerState();
        }

        // With one mission left the final marker state is set.
        if (StaticVars.missionsRemaining == 1)
        {
            onlineMapComponent.SetFinalMarkerState();
        }
    }

    public IEnumerator ShowDistanceFailDialog()
    {
        // Locks menus and map for the three seconds the distance message is shown, then restores
        // them with the matching second call.
        InverseInteractionState();
        distanceDialog.SetActive(true);

        yield return new WaitForSeconds(3f);

        distanceDialog.SetActive(false);
        InverseInteractionState();
    }

    /// <summary>
    /// Text
    ///
    /// MC
    ///
    /// Photo
    ///
    /// AR
    /// </summary>
    public void ShowHint()
    {
        // Text and multiple-choice dialogs get a wider hint near the top; other kinds use
        // dialogTopPosition and a narrower size.
        if (StaticVars.missionType == "text" || StaticVars.missionType == "mc")
        {
            hintMessageDialogRectTransform.anchoredPosition3D = new Vector3(0f, 465f, 0f);
            hintMessageDialogRectTransform.sizeDelta = new Vector2(1792f, 128f);
            hintMessageTextRectTransform.sizeDelta = new Vector2(1664f, 0f);
        }
        else
        {
            // Photo and AR hints appear over the full-screen camera view at the shared top
            // position.
            hintMessageDialogRectTransform.anchoredPosition3D = new Vector3(0f, dialogTopPosition, 0f);
            hintMessageDialogRectTransform.sizeDelta = new Vector2(1664f, 128f);
            hintMessageTextRectTransform.sizeDelta = new Vector2(1536f, 0f);

            if (StaticVars.missionType == "ar")
            {
                GameObject missionARObject = null;

                // The AR input dialog for the current object is picked so it can be moved below
                // the hint.
                switch (StaticVars.missionARObject)
                {
                    case "safe":
                        missionARObject = missionARSafeDialog;

                        // The rescan button is hidden while the hint covers the top of the screen.
                        missionARSafeRescanButton.SetActive(false);

                        break;

                    case "safe2":
                        missionARObject = missionARSafeDialog;

                        missionARSafeRescanButton.SetActive(false);

                        break;

                    case "decoder":
                        missionARObject = missionARDecoderInputDialog;

                        break;

                    case "moonbase":
                        missionARObject = missionARMoonBaseDialog;

                        break;

                    case "bank":
                        missionARObject = missionARBankInputDialog;

                        break;

                    case "car":
                        missionARObject = missionARCarInputDialog;

                        break;

                    case "container":
                        missionARObject = missionARContainerInputDialog;

                        break;
                }

                // Moves the chosen dialog to 465 - 165 = 300, under the hint; an object name not
                // listed above leaves missionARObject null.
                missionARObject.transform.localPosition = new Vector3(0f, 465f - dialogTopPositionOffset, 0f);
            }
        }

        hintMessageText.text = StaticVars.missionHint;
        // Each hint halves the mission's points with integer division, for example 100 to 50 or 5
        // to 2, before any wrong-answer halving.
        StaticVars.missionPoints = StaticVars.missionPoints / 2;
        hintMessageDialog.SetActive(true);

        // The button that opened the hint is hidden, so each mission gets one hint; photo and AR
        // share hintFullScreenButton.
        switch (StaticVars.missionType)
        {
            //Trial logic
            case "text":
                missionTextHintButton.SetActive(false);
                break;

            case "mc":
                missionMCHintButton.SetActive(false);
                break;

            default:
                hintFullScreenButton.SetActive(false);
                break;
        }
    }

    private void HintVideo(bool onStart)
    {
        // onStart = true hides the map, menus, canvas and music and shows the video camera and
        // plane; false reverses all of these.
        SetMenuActiveState(!onStart);
        canvas.SetActive(!onStart);
        StaticVars.audioSource[0].mute = onStart;
        cameraVideo.SetActive(onStart);
        videoPlane.SetActive(onStart);
        // Any previous clip is unloaded on both paths, so at most one video stays loaded.
        scrMedia.UnLoad();
        Resources.UnloadUnusedAssets();

        if (onStart)
        {
            // Wraps the index back after the third video; for example a fourth call finds 3,
            // resets it to 0 and plays video 0 again.
            if (hintVideoNumber > 2)
            {
                hintVideoNumber = 0;
            }

            // The file name comes from StaticVars with ".mp4" appended, and the index is then
            // moved to the next video.
            scrMedia.Load(StaticVars.videoHintFilename[hintVideoNumber] + ".mp4");
            hintVideoNumber++;

            // OnReady and OnEnd unsubscribe themselves when they run, so each load fires them
            // once.
            scrMedia.OnReady += OnReady;
            scrMedia.OnEnd += OnEnd;
        }
    }

    private void OnReady()
    {
        // Removes itself so a later load does not call it twice, lifts the frame-rate throttle
        // during playback, then plays.
        scrMedia.OnReady -= OnReady;
        StaticVars.frameRateController.ThrottleOverride(true);
        scrMedia.Play();
    }

    private void OnEnd()
    {
        // Removes itself, restores the frame-rate throttle, and HintVideo(false) brings the map,
        // canvas and music back.
        scrMedia.OnEnd -= OnEnd;
        StaticVars.frameRateController.ThrottleOverride(false);
        HintVideo(false);
    }

    /// <summary>
    ///
    /// Text
    ///
    /// MC
    ///
    /// Photo
    ///
    /// AR
    ///
    /// </summary>
    private IEnumerator SetMissionImageInlay(string missionType)
    {
        RawImage missionImage;

        // Picks the RawImage of the dialog for this mission kind; an unknown kind falls back to
        // the text dialog's image.
        switch (missionType)
        {
            case "text":
                missionImage = missionTextImage;
                break;

            case "mc":
                missionImage = missionMCImage;
                break;

            case "photo":
                missionImage = missionPhotoImage;
                break;

            case "ar":
                missionImage = missionARImage;
                break;

            default:
                missionImage = missionTextImage;
                break;
        }

        // An empty URL skips the download and uses the default texture.
        if (StaticVars.missionImageURL != "")
        {
            WWW www = new WWW(StaticVars.missionImageURL);
            yield return www;

            // A failed download also falls back to the default texture.
            if (!string.IsNullOrEmpty(www.error))
            {
                missionImage.texture = StaticVars.defaultImageTexture;
            }
            else
            {
                // The 4x4 size is only a placeholder: LoadImage replaces the texture's size and
                // contents with the decoded image.
                Texture2D texture = new Texture2D(4, 4, TextureFormat.RGB24, false);
                texture.LoadImage(www.bytes);
                missionImage.texture = texture;
            }
        }
        else
        {
            missionImage.texture = StaticVars.defaultImageTexture;
        }

        // Releases assets the previous inlay texture may have left unreferenced.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    ///
    /// Text
    ///
    /// MC
    ///
    /// Photo
    ///
    /// AR
    ///
    ///
    /// </summary>
    private void SetMissionTitleAndText(string missionType)
    {
        Text missionTitle;
        Text missionQuestion;

        // Chooses the title and question texts for this mission kind, with the text dialog as the
        // fallback, and fills them from StaticVars.
        switch (missionType)
        {
            case "text":
                missionTitle = missionTextTitle;
                missionQuestion = missionTextQuestion;
                break;

            case "mc":
                missionTitle = missionMCTitle;
                missionQuestion = missionMCQuestion;
                break;

            case "photo":
                missionTitle = missionPhotoTitle;
                missionQuestion = missionPhotoQuestion;
                break;

            case "ar":
                missionTitle = missionARTitle;
                missionQuestion = missionARQuestion;
                break;

            default:
                missionTitle = missionTextTitle;
                missionQuestion = missionTextQuestion;
                break;
        }

        missionTitle.text = StaticVars.missionTitle;
        missionQuestion.text = StaticVars.missionQuestion;
    }

    /// <summary>
    /// Text
    /// </summary>
    /// <returns></returns>
    public IEnumerator MissionTextStart()
    {
        // First half of an interaction pair; MissionDoneDialog makes the second call once the
        // mission ends.
        InverseInteractionState();
        // Waits for the image download so the dialog opens with its image already set.
        yield return StartCoroutine(SetMissionImageInlay(StaticVars.missionType));
        SetMissionTitleAndText(StaticVars.missionType);
        // Clears the input left from any earlier text mission.
        missionTextInput.text = "";
        missionTextDialog.SetActive(true);
        // The hint button is shown again for each new mission; ShowHint hides it after one use.
        missionTextHintButton.SetActive(true);
    }

    public void MissionTextSubmitWrapper()
    {
        // UI buttons cannot start a coroutine directly, so this wrapper starts it.
        StartCoroutine(MissionTextSubmit());
    }

    private IEnumerator MissionTextSubmit()
    {
        // Input stays locked while the answer is checked; the retry branch and MissionDoneDialog
        // unlock it.
        uiInteraction.enabled = false;

        // The attempt counter is shared through StaticVars and reset by MissionTextEnd.
        StaticVars.missionAnswerAttempt++;

        // The entry is lowercased and compared exactly with each '|'-separated answer, so stored
        // answers must be lowercase to match. For example, answers "rome|roma" and an entry of
        // "Roma" match on "roma".
        string missionTextResult = missionTextInput.text.ToLower();
        string[] missionTextCorrect = StaticVars.missionAnswer.Split('|');
        bool missionAnswerState = false;

        for (int i = 0; i < missionTextCorrect.Length; i++)
        {
            if (missionTextCorrect[i] == missionTextResult)
            {
                missionAnswerState = true;
                break;
            }
        }

        if (missionAnswerState)
        {
            StartCoroutine(MissionTextEnd(true));
        }
        else
        {
            // The fail alert plays before the attempt count is checked, so the red background and
            // sound come first on every wrong try.
            yield return StartCoroutine(InputFailAlert(missionTextBackgroundImage));

            // The third wrong try ends the mission with 0 points; the first and second halve the
            // points. For example 100 goes to 50, then 25, then 0.
            if (StaticVars.missionAnswerAttempt > 2)
            {
                StaticVars.missionPoints = 0;
                StartCoroutine(MissionTextEnd(false));
            }
            else
            {
                missionTextInput.text = "";
                // Integer halving, with input cleared and unlocked for the next try.
                StaticVars.missionPoints = StaticVars.missionPoints / 2;
                uiInteraction.enabled = true;
            }
        }
    }

    private IEnumerator MissionTextEnd(bool missionSucces)
    {
        // Resets the attempt count so the next mission starts at zero tries.
        StaticVars.missionAnswerAttempt = 0;

        // Only success plays a sound here; a failure already played one in InputFailAlert.
        if (missionSucces)
        {
            MissionResultSound(missionSucces);
        }

        // Leaves the dialog on screen for two seconds before the result dialog takes over.
        yield return new WaitForSeconds(2f);

        missionTextDialog.SetActive(false);

        if (missionSucces)
        {
            StartCoroutine(MissionDoneDialog(true));
        }
        else
        {
            StartCoroutine(MissionDoneDialog(false));
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// MC
    /// </summary>
    /// <returns></returns>
    public IEnumerator MissionMCStart()
    {
        InverseInteractionState();
        yield return StartCoroutine(SetMissionImageInlay(StaticVars.missionType));
        SetMissionTitleAndText(StaticVars.missionType);

        // Fills four labels from StaticVars.missionMCAnswer, which needs at least four entries,
        // and clears every toggle left on from an earlier mission.
        for (int i = 0; i < missionMCAnswerToggle.Length; i++)
        {
            missionMCAnswerLabel[i].text = StaticVars.missionMCAnswer[i];
            missionMCAnswerToggle[i].isOn = false;
        }

        missionMCDialog.SetActive(true);
        missionMCHintButton.SetActive(true);
    }

    public void MissionMCSubmitWrapper()
    {
        StartCoroutine(MissionMCSubmit());
    }

    private IEnumerator MissionMCSubmit()
    {
        uiInteraction.enabled = false;

        // Stays 0 when no toggle is on, which counts as wrong unless the correct value is 0.
        int missionMCResult = 0;

        for (int i = 0; i < missionMCAnswerToggle.Length; i++)
        {
            if (missionMCAnswerToggle[i].isOn)
            {
                // The answer number is the middle part of the toggle's name; "MissionMC-3-Toggle"
                // split on '-' gives "3". The first toggle found on wins.
                missionMCResult = int.Parse(missionMCAnswerToggle[i].gameObject.transform.name.Split('-')[1]);
                break;
            }
        }

        // Multiple choice allows one try: a wrong answer sets the points to 0 and ends the
        // mission.
        if (missionMCResult == StaticVars.missionMCAnswerCorrect)
        {
            StartCoroutine(MissionMCEnd(true));
        }
        else
        {
            StaticVars.missionPoints = 0;
            yield return StartCoroutine(InputFailAlert(missionMCBackgroundImage));
            StartCoroutine(MissionMCEnd(false));
        }
    }

    private IEnumerator MissionMCEnd(bool missionSucces)
    {
        // As with text missions, only success plays a sound here, since a wrong answer already
        // played the fail sound.
        if (missionSucces)
        {
            MissionResultSound(missionSucces);
        }

        yield return new WaitForSeconds(2f);

        missionMCDialog.SetActive(false);

        if (missionSucces)
        {
            StartCoroutine(MissionDoneDialog(true));
        }
        else
        {
            StartCoroutine(MissionDoneDialog(false));
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Photo
    ///
    ///
    /// </summary>
    /// <returns></returns>
    public IEnumerator MissionPhotoStart()
    {
        InverseInteractionState();
        yield return StartCoroutine(SetMissionImageInlay(StaticVars.missionType));
        SetMissionTitleAndText(StaticVars.missionType);
        missionPhotoDialog.SetActive(true);
        // Old listeners are removed first, so reopening the dialog, or a RESUME listener left by a
        // pause, does not stack calls on the button.
        missionPhotoButton.onClick.RemoveAllListeners();
        missionPhotoButton.onClick.AddListener(MissionPhotoEnablePhotoCamera);
        missionPhotoButtonText.text = "TAKE PICTURE";
    }

    private void MissionPhotoEnablePhotoCamera()
    {
        // The throttle override lasts until MissionPhotoSubmitPhoto turns it off.
        StaticVars.frameRateController.ThrottleOverride(true);

        SetMenuActiveState(false);
        missionPhotoDialog.SetActive(false);
        missionPhotoSubmitDialog.SetActive(false);
        missionPhotoButtons.SetActive(true);
        missionPhotoShutterButton.SetActive(true);
        missionPhotoCamera.SetActive(true);

        // The hint button is offered only while no hint is open, and ShowHint hides it again once
        // used.
        if (!hintMessageDialog.activeSelf)
        {
            hintFullScreenButton.SetActive(true);
        }

        backToDialogFullScreenButton.SetActive(true);

        // The camera itself is started by the MissionPhoto component on this GameObject.
        StartCoroutine(GetComponent<MissionPhoto>().EnablePhotoCamera());
    }

    public void MissionPhotoTakePhoto()
    {
        // The shutter is hidden and the submit dialog shown before the photo is taken.
        missionPhotoShutterButton.SetActive(false);
        missionPhotoSubmitDialog.SetActive(true);

        GetComponent<MissionPhoto>().TakePhoto();
    }

    public void MissionPhotoSubmitPhotoWrapper()
    {
        StartCoroutine(MissionPhotoSubmitPhoto());
    }

    private IEnumerator MissionPhotoSubmitPhoto()
    {
        missionPhotoSubmitDialog.SetActive(false);
        hintFullScreenButton.SetActive(false);
        backToDialogFullScreenButton.SetActive(false);

        // Waits for the upload before closing the camera and returning to the map.
        yield return StartCoroutine(GetComponent<MissionPhoto>().UploadScreenshot());

        missionPhotoCamera.SetActive(false);
        missionPhotoButtons.SetActive(false);
        SetMenuActiveState(true);

        // A submitted photo always reports success; MissionDoneDialog skips scoring and posting
        // for photo missions.
        StartCoroutine(MissionDoneDialog(true));
        // Ends the frame-rate override started when the camera opened.
        StaticVars.frameRateController.ThrottleOverride(false);
    }

    /// <summary>
    /// AR
    ///
    ///
    /// </summary>
    private void ARPlacement()
    {
        // Runs every half second through InvokeRepeating once Place is pressed, until a hit places
        // the mesh.
        List<ARRaycastHit> hits = new List<ARRaycastHit>();

        // The ray is cast from the screen center, so the mesh lands where the view is pointed.
        Vector2 screenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

        // Hits may be planes, feature points, images or faces, and nothing is placed until Place
        // has set missionARPlaceOnetime.
        if (raycastManager.Raycast(screenCenter, hits, TrackableType.Planes | TrackableType.FeaturePoint | TrackableType.Image | TrackableType.Face) && missionARPlaceOnetime)
        {
            // Stops the repeat first, so the prefab is instantiated once.
            CancelInvoke("ARPlacement");
            InitPrefab();

            //Place on the raycast hit, facing the camera and kept upright
            StaticVars.meshSelected.position = hits[0].pose.position;
            StaticVars.meshSelected.rotation = ARCamera.GetComponent<Camera>().transform.rotation;

            // Copying the camera rotation and then zeroing pitch and roll leaves only the camera's
            // heading, so the mesh faces the same way as the camera but stands upright.
            Vector3 meshEulerAngles = StaticVars.meshSelected.localEulerAngles;
            meshEulerAngles.x = 0f;
            meshEulerAngles.z = 0f;
            StaticVars.meshSelected.localEulerAngles = meshEulerAngles;

            //Set a fixed horizontal distance from the camera
            Vector3 cameraPosition = ARCamera.GetComponent<Camera>().transform.position;
            // The camera point is lowered or raised to the mesh's height, so the direction below
            // is horizontal. For example, a camera at (0, 1.5, 0) and a hit at (0.5, 0, 2) give a
            // direction of about (0.24, 0, 0.97), and the default distance of 1.75 places the mesh
            // at about (0.42, 0, 1.70).
            cameraPosition.y = StaticVars.meshSelected.position.y;
            Vector3 cameraToMesh = StaticVars.meshSelected.position - cameraPosition;
            Vector3 direction = cameraToMesh.normalized;

            // Car and container meshes are set 6 units away; every other object is set 1.75 units
            // away.
            switch (StaticVars.missionARObject)
            {
                case "car":
                    StaticVars.meshSelected.position = cameraPosition + direction * 6f;
                    break;

                case "container":
                    StaticVars.meshSelected.position = cameraPosition + direction * 6f;
                    break;

                default:
                    StaticVars.meshSelected.position = cameraPosition + direction * 1.75f;
                    break;
            }

            // Trackables are hidden once the mesh is placed; a rescan shows them again through
            // ARKitReset.
            trackables.SetActive(false);
        }
    }

    public IEnumerator MissionARStart()
    {
        InverseInteractionState();
        yield return StartCoroutine(SetMissionImageInlay(StaticVars.missionType));
        SetMissionTitleAndText(StaticVars.missionType);
        missionARDialog.SetActive(true);
        // Listeners are replaced, so the button starts the AR game rather than a RESUME action
        // left by a pause.
        missionARButton.onClick.RemoveAllListeners();
        missionARButton.onClick.AddListener(MissionARStartGame);
        missionARButtonText.text = "START";
    }

    private void MissionARStartGame()
    {
        // The throttle override lasts until MissionAREnd turns it off.
        StaticVars.frameRateController.ThrottleOverride(true);

        SetMenuActiveState(false);
        missionARDialog.SetActive(false);
        backToDialogFullScreenButton.SetActive(true);
        scanToggle.isOn = true;
        placeToggle.isOn = false;
        playToggle.isOn = false;
        missionARButtons.SetActive(true);
        playButton.SetActive(false);
        // Each start returns to the scan step: scan on, place and play off, the play button
        // hidden, and placement allowed again.
        missionARPlaceOnetime = false;
        guidanceText.text = StaticVars.guidanceScanText;

        //Specific mission Dialog reposition for optional reposition for any AR mission
        switch (StaticVars.missionARObject)
        {
            //Trial logic
            case "safe":
                // The input dialog is put back at the top, since ShowHint may have moved it lower
                // during an earlier hint.
                missionARSafeDialog.transform.localPosition = new Vector3(0f, dialogTopPosition, 0f);
                // The entered safe code and its display are cleared, so a rescan or a new mission
                // starts without digits from before.
                StaticVars.safeCodeInput = "";
                missionARSafeMessage.text = "";
                break;

            case "safe2":
                missionARSafeDialog.transform.localPosition = new Vector3(0f, dialogTopPosition, 0f);
                StaticVars.safeCodeInput = "";
                missionARSafeMessage.text = "";
                break;

            case "decoder":
                missionARDecoderInputDialog.transform.localPosition = new Vector3(0f, dialogTopPosition, 0f);
                missionARDecoderInputField.text = "";
                break;

            //Trial logic
            case "bank":
                missionARBankInputDialog.transform.localPosition = new Vector3(0f, dialogTopPosition, 0f);
                missionARBankInputField.text = "";
                break;

            case "car":
                missionARCarInputDialog.transform.localPosition = new Vector3(0f, dialogTopPosition, 0f);
                missionARCarInputField.text = "";
                break;

            case "container":
                missionARContainerInputDialog.transform.localPosition = new Vector3(0f, dialogTopPosition, 0f);
                missionARContainerInputField.text = "";
                break;
        }

        // Camera and session are turned on before the reset, which restarts tracking and shows the
        // trackables.
        ARCamera.SetActive(true);
        arSession.enabled = true;
        ARKitReset();
        directionalLight.SetActive(true);

        Resources.UnloadUnusedAssets();
    }

    private void ARKitReset()
    {
        // Restarts AR tracking and shows trackables again, so scanning starts over.
        arSession.Reset();
        trackables.SetActive(true);
    }

    public void MissionARScanButton()
    {
        // Works only on the scan step of an active placement, so it cannot remove a mesh once play
        // has started.
        if (missionARButtons.activeSelf && scanToggle.isOn)
        {
            // Removing MeshParent removes the placed mesh with it; the placement components go too
            // and placing is allowed again.
            Destroy(GameObject.Find("MeshParent"));
            Destroy(GetComponent<MeshPosition>());
            Destroy(GetComponent<MeshRotate>());
            ARKitReset();
            missionARPlaceOnetime = false;
            playButton.SetActive(false);
            guidanceText.text = StaticVars.guidanceScanText;
            Resources.UnloadUnusedAssets();
        }
    }

    private void InitPrefab()
    {
        // The prefab is chosen by StaticVars.missionARObject; a name not listed leaves meshPrefab
        // null.
        GameObject meshPrefab = null;
        
        switch (StaticVars.missionARObject)
        {
            case "safe":
                meshPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/Safe"));
                break;

            case "safe2":
                meshPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/Safe2"));
                break;

            case "decoder":
                meshPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/Decoder"));
                break;

            case "moonbase":
                meshPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/MoonBase"));
                break;

            case "bank":
                meshPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/Bank"));
                break;

            case "car":
                meshPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/Car"));
                break;

            case "container":
                meshPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/Container"));
                break;
        }

        // The new instance is found again by its name and stored in StaticVars.meshSelected, which
        // ARPlacement and the placement components move.
        StaticVars.meshSelected = GameObject.Find(meshPrefab.transform.name).transform;
        // Wrapping the mesh in a parent named "MeshParent" lets other methods remove it, and test
        // whether one exists, by that name.
        GameObject parentFrame = new GameObject();
        parentFrame.transform.name = "MeshParent";
        StaticVars.meshSelected.parent = parentFrame.transform;
        // Placement components are added each time a mesh is placed; play, scan or end removes
        // them.
        processing.AddComponent<MeshPosition>();
        processing.AddComponent<MeshRotate>();
    }

    public void MissionARPlaceButton()
    {
        // Allowed once per scan: a second press does nothing until scan or a new start clears the
        // flag.
        if (missionARButtons.activeSelf && !missionARPlaceOnetime)
        {
            missionARPlaceOnetime = true;
            playButton.SetActive(true);
            guidanceText.text = StaticVars.guidancePlaceText;

            // Cancelling first keeps a single repeating call scheduled.
            CancelInvoke("ARPlacement");
            InvokeRepeating("ARPlacement", 0f, 0.5f);
        }
    }

    public void MissionARPlayButton()
    {
        // Only acts during placement; the buttons are hidden by this call, so a second press does
        // nothing.
        if (missionARButtons.activeSelf)
        {
            missionARButtons.SetActive(false);
            missionARQuitButton.SetActive(true);
            // Removing the placement components fixes the mesh where it stands before the mission
            // logic begins.
            Destroy(GetComponent<MeshPosition>());
            Destroy(GetComponent<MeshRotate>());

            switch (StaticVars.missionARObject)
            {
                //Trial logic
                case "safe":
                    // Each object adds its own component, if any, and shows its input dialog.
                    processing.AddComponent<SafeEntryCode>();
                    missionARSafeDialog.SetActive(true);
                    missionARSafeRescanButton.SetActive(true);
                    break;

                case "safe2":
                    processing.AddComponent<SafeEntryCode>();
                    missionARSafeDialog.SetActive(true);
                    missionARSafeRescanButton.SetActive(true);
                    break;

                case "decoder":
                    missionARDecoderInputDialog.SetActive(true);
                    break;

                case "moonbase":
                    processing.AddComponent<MoonBase>();
                    // The bomb icon starts hidden when the moon base dialog opens.
                    missionARMoonBaseBombIcon.SetActive(false);
                    missionARMoonBaseDialog.SetActive(true);
                    break;

                //Trial logic
                case "bank":
                    processing.AddComponent<Bank>();
                    missionARBankInputDialog.SetActive(true);
                    break;

                case "car":
                    missionARCarInputDialog.SetActive(true);
                    break;

                case "container":
                    missionARContainerInputDialog.SetActive(true);
                    break;
            }

            // The hint button is shown once play starts, even if a hint was already used.
            hintFullScreenButton.SetActive(true);
        }
    }

    public IEnumerator MissionAREnd(bool missionSucces)
    {
        // Stops any placement still repeating, such as after a quit during placement, and locks
        // input until MissionDoneDialog.
        CancelInvoke("ARPlacement");
        uiInteraction.enabled = false;

        if (missionSucces)
        {
            MissionResultSound(missionSucces);

            // On success the safe door animation is played in full before the two-second wait.
            if (StaticVars.missionARObject == "safe" || StaticVars.missionARObject == "safe2")
            {
                yield return StartCoroutine(MissionARSafeDoorOpen());
            }
        }

        yield return new WaitForSeconds(2f);

        // Resets the attempt counter shared by the safe and bank retries.
        StaticVars.missionAnswerAttempt = 0;
        SetMenuActiveState(true);
        hintFullScreenButton.SetActive(false);
        backToDialogFullScreenButton.SetActive(false);
        // A quit dialog still open gives its buttons back; the switch below hides the inputs.
        MissionARSetButtonState(true);
        missionARQuitDialog.SetActive(false);
        missionARQuitButton.SetActive(false);
        // A mission can end while paused, so the RESUME dialog is closed too.
        missionARDialog.SetActive(false);

        switch (StaticVars.missionARObject)
        {
            //Trial logic
            case "safe":
                Destroy(GetComponent<SafeEntryCode>());
                missionARSafeDialog.SetActive(false);
                missionARSafeRescanDialog.SetActive(false);
                missionARSafeRescanButton.SetActive(false);
                break;

            case "safe2":
                Destroy(GetComponent<SafeEntryCode>());
                missionARSafeDialog.SetActive(false);
                missionARSafeRescanDialog.SetActive(false);
                missionARSafeRescanButton.SetActive(false);
                break;

            case "decoder":
                missionARDecoderInputDialog.SetActive(false);
                break;

            case "moonbase":
                Destroy(GetComponent<MoonBase>());
                missionARMoonBaseDialog.SetActive(false);
                break;

            //Trial logic
            case "bank":
                Destroy(GetComponent<Bank>());
                missionARBankInputDialog.SetActive(false);
                break;

            case "car":
                missionARCarInputDialog.SetActive(false);
                break;

            case "container":
                missionARContainerInputDialog.SetActive(false);
                break;
        }

        // Destroying MeshParent removes the placed mesh with it; a quit while placing leaves the
        // placement components, which go with it.
        Destroy(GameObject.Find("MeshParent"));
        Destroy(GetComponent<MeshPosition>());
        Destroy(GetComponent<MeshRotate>());

        // The session, camera, trackables and light are all turned off, so the next AR mission
        // starts them from scratch.
        arSession.enabled = false;
        ARCamera.SetActive(false);
        trackables.SetActive(false);
        directionalLight.SetActive(false);

        // MissionDoneDialog restores menu interaction, and this method does not wait for it.
        StartCoroutine(MissionDoneDialog(missionSucces));

        // Ends the frame-rate override started in MissionARStartGame.
        StaticVars.frameRateController.ThrottleOverride(false);

        Resources.UnloadUnusedAssets();
    }

    private void MissionARSafeRescanDialog()
    {
        // Locks the other AR buttons while the rescan dialog is open.
        MissionARSetButtonState(false);
        missionARSafeRescanDialog.SetActive(true);
        // Keypad entry on the safe is paused until the player answers.
        GetComponent<SafeEntryCode>().interactionEnabled = false;
    }

    private void MissionARSafeRescanSubmit()
    {
        // Buttons are unlocked before the choice is read, for both answers.
        MissionARSetButtonState(true);
        missionARSafeRescanDialog.SetActive(false);
        // Both buttons share this handler, and the selected button's name tells them apart.
        string missionARSafeRescanButtonResult = EventSystem.current.currentSelectedGameObject.name;

        //Yes Rescan
        if (missionARSafeRescanButtonResult == "MissionARSafeRescanYes-Button")
        {
            // Yes removes the safe UI, its component and the placed mesh, then starts the AR game
            // again from scanning.
            missionARSafeDialog.SetActive(false);
            hintFullScreenButton.SetActive(false);
            missionARQuitButton.SetActive(false);
            missionARSafeRescanButton.SetActive(false);
            Destroy(GetComponent<SafeEntryCode>());

            Destroy(GameObject.Find("MeshParent"));
            // MissionARStartGame resets the session, the toggles and the entered code.
            MissionARStartGame();
        }
        //No Rescan
        else if (missionARSafeRescanButtonResult == "MissionARSafeRescanNo-Button")
        {
            // No only lets keypad entry continue.
            GetComponent<SafeEntryCode>().interactionEnabled = true;
        }
    }

    public IEnumerator MissionARSafeSetCodeMessage(string safeCode)
    {
        // Each entered digit is shown at once; the code is checked only when it reaches four
        // characters.
        missionARSafeMessage.text = safeCode;

        if (safeCode.Length == 4)
        {
            SafeEntryCode safeEntryCode = GetComponent<SafeEntryCode>();
            // Counts only complete four-character codes as attempts.
            StaticVars.missionAnswerAttempt++;

            // The code must equal one of the '|'-separated answers exactly; no lowercasing is done
            // here.
            string[] missionARSafeCorrect = StaticVars.missionAnswer.Split('|');
            bool missionAnswerState = false;

            for (int i = 0; i < missionARSafeCorrect.Length; i++)
            {
                if (missionARSafeCorrect[i] == safeCode)
                {
                    missionAnswerState = true;
                    break;
                }
            }

            if (missionAnswerState)
            {
                // Keypad entry stops at once so no more digits arrive while the mission ends.
                safeEntryCode.interactionEnabled = false;
                StartCoroutine(MissionAREnd(true));
            }
            else
            {
                // Entry is locked while the fail alert plays.
                safeEntryCode.interactionEnabled = false;
                yield return StartCoroutine(InputFailAlert(missionARSafeBackgroundImage));

                // Three wrong codes end the mission with 0 points; the first two halve the points
                // and clear the code for another try.
                if (StaticVars.missionAnswerAttempt > 2)
                {
                    StaticVars.missionPoints = 0;
                    StartCoroutine(MissionAREnd(false));
                }
                else
                {
                    StaticVars.missionPoints = StaticVars.missionPoints / 2;
                    StaticVars.safeCodeInput = "";
                    missionARSafeMessage.text = "";
                    safeEntryCode.interactionEnabled = true;
                    uiInteraction.enabled = true;
                }
            }
        }
    }

    private IEnumerator MissionARSafeDoorOpen()
    {
        // The door is found by its object name in the placed safe prefab.
        Transform safeDoor = GameObject.Find("safe-door").transform;

        float currentTime = 0;
        float duration = 3;

        // Runs three seconds, one step per frame; the last frame may pass 3, and SmoothStep clamps
        // its input to 1.
        while (currentTime <= duration)
        {
            currentTime = currentTime + Time.deltaTime;

            float currentMove = currentTime / duration;

            // Eases from 0 to 120 degrees; for example, at 1.5 seconds the input is 0.5 and the
            // angle is 60.
            float currentAngle = Mathf.SmoothStep(0f, 120f, currentMove);

            Vector3 updatedVector = safeDoor.localEulerAngles;
            // A negative angle about the local y axis, so the door ends at -120 degrees.
            updatedVector.y = -currentAngle;

            safeDoor.localEulerAngles = updatedVector;

            yield return null;
        }
    }

    public void MissionARDecoderInputSubmitWrapper()
    {
        StartCoroutine(MissionARDecoderInputSubmit());
    }

    private IEnumerator MissionARDecoderInputSubmit()
    {
        // The decoder allows one try: a wrong entry plays the alert, sets the points to 0 and ends
        // the mission.
        string missionARDecoderInput = missionARDecoderInputField.text.ToLower();
        string[] missionARDecoderCorrect = StaticVars.missionAnswer.Split('|');
        bool missionAnswerState = false;

        for (int i = 0; i < missionARDecoderCorrect.Length; i++)
        {
            if (missionARDecoderCorrect[i] == missionARDecoderInput)
            {
                missionAnswerState = true;
                break;
            }
        }

        if (missionAnswerState)
        {
            StartCoroutine(MissionAREnd(true));
        }
        else
        {
            // The alert plays before the mission ends, so the fail feedback is seen first.
            yield return StartCoroutine(InputFailAlert(missionARDecoderBackgroundImage));

            StaticVars.missionPoints = 0;
            StartCoroutine(MissionAREnd(false));
        }
    }

    public void MissionARBankInputSubmitWrapper()
    {
        StartCoroutine(MissionARBankInputSubmit());
    }

    private IEnumerator MissionARBankInputSubmit()
    {
        // Counts attempts like the text and safe missions, up to three.
        StaticVars.missionAnswerAttempt++;

        string missionARBankInput = missionARBankInputField.text.ToLower();
        string[] missionARBankCorrect = StaticVars.missionAnswer.Split('|');
        bool missionAnswerState = false;

        for (int i = 0; i < missionARBankCorrect.Length; i++)
        {
            if (missionARBankCorrect[i] == missionARBankInput)
            {
                missionAnswerState = true;
                break;
            }
        }

        if (missionAnswerState)
        {
            // A correct answer closes the dialog, switches the music to the final track, and
            // starts the Bank component's PortalOpen coroutine; it does not call MissionAREnd
            // here.
            missionARBankInputDialog.SetActive(false);

            StaticVars.audioSource[0].clip = Resources.Load<AudioClip>("Audio/MusicFinal");
            StaticVars.audioSource[0].Play();

            StartCoroutine(GetComponent<Bank>().PortalOpen());
        }
        else
        {
            yield return StartCoroutine(InputFailAlert(missionARBankBackgroundImage));

            // Three wrong answers end the mission with 0 points; earlier ones halve the points and
            // unlock input, leaving the entry in the field.
            if (StaticVars.missionAnswerAttempt > 2)
            {
                StaticVars.missionPoints = 0;
                StartCoroutine(MissionAREnd(false));
            }
            else
            {
                StaticVars.missionPoints = StaticVars.missionPoints / 2;
                uiInteraction.enabled = true;
            }
        }
    }

    public void MissionARCarInputSubmitWrapper()
    {
        StartCoroutine(MissionARCarInputSubmit());
    }

    private IEnumerator MissionARCarInputSubmit()
    {
        // The car code allows one try, lowercased and compared with each '|'-separated answer.
        string missionARCarInput = missionARCarInputField.text.ToLower();
        string[] missionARCarCorrect = StaticVars.missionAnswer.Split('|');
        bool missionAnswerState = false;

        for (int i = 0; i < missionARCarCorrect.Length; i++)
        {
            if (missionARCarCorrect[i] == missionARCarInput)
            {
                missionAnswerState = true;
                break;
            }
        }

        if (missionAnswerState)
        {
            StartCoroutine(MissionAREnd(true));
        }
        else
        {
            yield return StartCoroutine(InputFailAlert(missionARCarBackgroundImage));

            StaticVars.missionPoints = 0;
            StartCoroutine(MissionAREnd(false));
        }
    }

    public void MissionARContainerInputSubmitWrapper()
    {
        StartCoroutine(MissionARContainerInputSubmit());
    }

    private IEnumerator MissionARContainerInputSubmit()
    {
        // The container code works like the car code: one try, and a wrong entry ends the mission
        // with 0 points.
        string missionARContainerInput = missionARContainerInputField.text.ToLower();
        string[] missionARContainerCorrect = StaticVars.missionAnswer.Split('|');
        bool missionAnswerState = false;

        for (int i = 0; i < missionARContainerCorrect.Length; i++)
        {
            if (missionARContainerCorrect[i] == missionARContainerInput)
            {
                missionAnswerState = true;
                break;
            }
        }

        if (missionAnswerState)
        {
            StartCoroutine(MissionAREnd(true));
        }
        else
        {
            yield return StartCoroutine(InputFailAlert(missionARContainerBackgroundImage));

            StaticVars.missionPoints = 0;
            StartCoroutine(MissionAREnd(false));
        }
    }

    public void MissionARQuitDialog()
    {
        // Locks the AR buttons and, through MissionARSetButtonState, hides the open input dialog.
        MissionARSetButtonState(false);
        missionARQuitDialog.SetActive(true);

        // During placement (no mesh yet, or MeshPosition still present) the scan, place and play
        // buttons are hidden too.
        if (GameObject.Find("MeshParent") == null || GetComponent<MeshPosition>())
        {
            missionARButtons.SetActive(false);
        }

        switch (StaticVars.missionARObject)
        {
            case "safe":
                // The safe keypad is paused only if its component exists, since it is added only
                // when play starts.
                if (GetComponent<SafeEntryCode>())
                {
                    GetComponent<SafeEntryCode>().interactionEnabled = false;
                }
                break;

            case "safe2":
                if (GetComponent<SafeEntryCode>())
                {
                    GetComponent<SafeEntryCode>().interactionEnabled = false;
                }
                break;
        }
    }

    private void MissionARQuitSubmit()
    {
        // Unlocking first shows the input dialog again, which the branches below may hide.
        MissionARSetButtonState(true);
        missionARQuitDialog.SetActive(false);
        // Yes and No share this handler, and the selected button's name tells them apart.
        string missionARQuitButtonResult = EventSystem.current.currentSelectedGameObject.name;

        if (missionARQuitButtonResult == "MissionARQuitYes-Button")
        {
            // Quitting scores 0 and ends the mission as a failure.
            StaticVars.missionPoints = 0;
            StartCoroutine(MissionAREnd(false));

            switch (StaticVars.missionARObject)
            {
                // The countdown and the portal stop, so they cannot end the mission a second time.
                case "moonbase":
                    if (GetComponent<MoonBase>())
                    {
                        GetComponent<MoonBase>().enabled = false;
                    }
                    break;

                case "bank":
                    missionARBankInputDialog.SetActive(false);

                    if (GetComponent<Bank>())
                    {
                        GetComponent<Bank>().enabled = false;
                    }
                    break;
            }
        }
        else if (missionARQuitButtonResult == "MissionARQuitNo-Button")
        {
            // Placement buttons come back only if they were hidden for placement.
            if (GameObject.Find("MeshParent") == null || GetComponent<MeshPosition>())
            {
                missionARButtons.SetActive(true);
            }

            switch (StaticVars.missionARObject)
            {
                case "safe":
                    if (GetComponent<SafeEntryCode>())
                    {
                        GetComponent<SafeEntryCode>().interactionEnabled = true;
                    }
                    break;

                case "safe2":
                    if (GetComponent<SafeEntryCode>())
                    {
                        GetComponent<SafeEntryCode>().interactionEnabled = true;
                    }
                    break;

                // The unlock above showed the bank dialog, so it is hidden again once the answer
                // was correct or before play added the Bank component.
                case "bank":
                    if (GetComponent<Bank>())
                    {
                        if (GetComponent<Bank>().answerCorrect)
                        {
                            missionARBankInputDialog.SetActive(false);
                        }
                        else
                        {
                            missionARBankInputDialog.SetActive(true);
                        }
                    }
                    else
                    {
                        missionARBankInputDialog.SetActive(false);
                    }
                    break;
            }
        }
    }

    private void MissionARSetButtonState(bool state)
    {
        // The hint, back and quit buttons are locked or unlocked together.
        hintFullScreenButton.GetComponent<Button>().interactable = state;
        backToDialogFullScreenButton.GetComponent<Button>().interactable = state;
        missionARQuitButtonComponent.interactable = state;

        switch (StaticVars.missionARObject)
        {
            case "safe":
                missionARSafeRescanButtonComponent.interactable = state;
                break;

            case "safe2":
                missionARSafeRescanButtonComponent.interactable = state;
                break;

            // For these objects the input dialog itself is hidden or shown, so passing true also
            // reopens it.
            case "decoder":
                missionARDecoderInputDialog.SetActive(state);
                break;

            case "bank":
                missionARBankInputDialog.SetActive(state);
                break;

            case "car":
                missionARCarInputDialog.SetActive(state);
                break;

            case "container":
                missionARContainerInputDialog.SetActive(state);
                break;
        }
    }

    /// <summary>
    /// Quit
    ///
    ///
    /// </summary>
    public void QuitGameInputFieldValueChange()
    {
        // Submit is allowed only for entries of eight characters or more.
        if (quitInput.text.Length > 7)
        {
            quitSubmit.interactable = true;
        }
        else
        {
            quitSubmit.interactable = false;
        }
    }

    public void QuitGameSubmit()
    {
        // Only an exact match with the fixed code ends the game; any other entry does nothing.
        if (quitInput.text == "12345678")
        {
            uiInteraction.enabled = false;
            StartCoroutine(timerComponent.GameEnd(false));
        }
    }

    private IEnumerator InputFailAlert(Image backgroundImage)
    {
        // No second submit, quit or rescan while the alert plays; the caller turns input back on.
        uiInteraction.enabled = false;
        // Sprite 1 marks the failure and sprite 0 restores the normal background.
        backgroundImage.sprite = StaticVars.dialogImageState[1];
        MissionResultSound(false);

        // The red state lasts as long as the fail sound.
        yield return new WaitForSeconds(missionFailAudio.length);

        backgroundImage.sprite = StaticVars.dialogImageState[0];
    }

    private void MissionResultSound(bool succes)
    {
        // Effects use audioSource[1], so they play over the music.
        if (succes)
        {
            StaticVars.audioSource[1].clip = missionSuccesAudio;
            StaticVars.audioSource[1].Play();
        }
        else
        {
            StaticVars.audioSource[1].clip = missionFailAudio;
            StaticVars.audioSource[1].Play();
        }
    }

    public IEnumerator GameFinalAlert(bool resetTime)
    {
        // Locks menus during the alert and unlocks them at the end.
        InverseInteractionState();

        // True resets the game clock to StaticVars.openFinalTime.
        if (resetTime)
        {
            StaticVars.totalTime = StaticVars.openFinalTime;
        }

        // The message text is fixed here rather than taken from StaticVars.
        gameFinalMessage.text = "El Professor heeft de code van de bankkluis gevonden, maar verstopt op een geheime locatie. Zoek waar de code is en vul deze in op de kluisdeur!";

        gameFinalDialog.SetActive(true);

        StaticVars.audioSource[1].clip = gameFinalAudio;

        // The alert clip plays ten times back to back, so the dialog stays up for ten clip
        // lengths.
        for (int i = 0; i < 10; i++)
        {
            StaticVars.audioSource[1].Play();

            yield return new WaitForSeconds(gameFinalAudio.length);
        }

        gameFinalDialog.SetActive(false);
        InverseInteractionState();
    }

    public IEnumerator PhotoRewardAlert(int points, string missionTitle)
    {
        // Locks menus for the five seconds the reward is shown.
        InverseInteractionState();
        MissionResultSound(true);
        missionPhotoRewardMessage.text = "Great job you have earned " + points + " points with the " + missionTitle + " mission.";
        missionPhotoRewardDialog.SetActive(true);

        yield return new WaitForSeconds(5f);

        missionPhotoRewardDialog.SetActive(false);
        // Points are added only once the dialog closes.
        StaticVars.totalScore += points;
        score.text = StaticVars.totalScore.ToString();
        InverseInteractionState();
    }

    /// <summary>
    /// Hint
    /// </summary>
    public void ImageInlayFullScreen()
    {
        // One method opens and closes the full-screen image; it toggles visibility.
        imageInlayFullScreen.SetActive(!imageInlayFullScreen.activeSelf);

        if (imageInlayFullScreen.activeSelf)
        {
            // On opening, the texture is copied from the RawImage on the clicked object, looked up
            // again by its name, so that name must be unique and the object must carry a RawImage.
            GameObject buttonSelect = GameObject.Find(EventSystem.current.currentSelectedGameObject.name);
            imageInlayFullScreenImage.texture = buttonSelect.GetComponent<RawImage>().texture;
        }
    }

    /// <summary>
    /// AR Stop Rendering
    /// </summary>
    public void BackToDialogFullScreen()
    {
        // These locals hold what was visible at pause time; the resume listener captures them and
        // passes them to ResumeMission. Flags for the other mission kind stay false.
        bool hintMessageDialogState = false;
        bool hintFullScreenButtonState = false;
        bool missionARButtonsState = false;
        bool missionARSafeRescanButtonState = false;
        bool pointCloudParticleState = false;
        bool missionARSafeDialogState = false;
        bool missionARDecoderInputDialogState = false;
        bool missionARMoonBaseDialogState = false;
        bool missionARBankInputDialogState = false;
        bool missionARCarInputDialogState = false;
        bool missionARContainerInputDialogState = false;

        bool missionPhotoSubmitDialogState = false;
        bool missionPhotoShutterButtonState = false;

        // Shows the map and menus behind the mission dialog while paused.
        SetMenuActiveState(true);

        // Each state is read before the object is hidden, so it is restored as it was.
        hintMessageDialogState = hintMessageDialog.activeSelf;
        hintMessageDialog.SetActive(false);
        hintFullScreenButtonState = hintFullScreenButton.activeSelf;
        hintFullScreenButton.SetActive(false);
        backToDialogFullScreenButton.SetActive(false);

        switch (StaticVars.missionType)
        {
            case "ar":
                missionARQuitButton.SetActive(false);
                missionARDialog.SetActive(true);
                // The START listener is removed, so pressing the button after a pause resumes
                // rather than starting the AR game again.
                missionARButton.onClick.RemoveAllListeners();
                missionARButtonText.text = "RESUME";

                missionARButtonsState = missionARButtons.activeSelf;
                missionARButtons.SetActive(false);
                ARCamera.SetActive(false);
                // Trackable visibility is kept, since they may already be hidden after placement.
                pointCloudParticleState = trackables.activeSelf;

                // If the mesh is still being placed, its placement components are paused rather
                // than removed.
                if (GetComponent<MeshPosition>())
                {
                    GetComponent<MeshPosition>().enabled = false;
                    GetComponent<MeshRotate>().enabled = false;
                }

                trackables.SetActive(false);
                directionalLight.SetActive(false);

                switch (StaticVars.missionARObject)
                {
                    //Trial logic
                    case "safe":
                        missionARSafeDialogState = missionARSafeDialog.activeSelf;
                        missionARSafeDialog.SetActive(false);

                        missionARSafeRescanButtonState = missionARSafeRescanButton.activeSelf;
                        missionARSafeRescanButton.SetActive(false);
                        break;

                    case "safe2":
                        missionARSafeDialogState = missionARSafeDialog.activeSelf;
                        missionARSafeDialog.SetActive(false);

                        missionARSafeRescanButtonState = missionARSafeRescanButton.activeSelf;
                        missionARSafeRescanButton.SetActive(false);
                        break;

                    case "decoder":
                        missionARDecoderInputDialogState = missionARDecoderInputDialog.activeSelf;
                        missionARDecoderInputDialog.SetActive(false);
                        break;

                    case "moonbase":
                        missionARMoonBaseDialogState = missionARMoonBaseDialog.activeSelf;
                        missionARMoonBaseDialog.SetActive(false);
                        break;

                    //Trial logic
                    case "bank":
                        missionARBankInputDialogState = missionARBankInputDialog.activeSelf;
                        missionARBankInputDialog.SetActive(false);
                        break;

                    case "car":
                        missionARCarInputDialogState = missionARCarInputDialog.activeSelf;
                        missionARCarInputDialog.SetActive(false);
                        break;

                    case "container":
                        missionARContainerInputDialogState = missionARContainerInputDialog.activeSelf;
                        missionARContainerInputDialog.SetActive(false);
                        break;
                }

                // The listener captures the locals above; they are not changed after this point,
                // so it sees the values from pause time.
                missionARButton.onClick.AddListener(delegate
                {
                    ResumeMission(hintMessageDialogState,
                                    hintFullScreenButtonState,
                                    missionARButtonsState,
                                    missionARSafeRescanButtonState,
                                    pointCloudParticleState,
                                    missionARSafeDialogState,
                                    missionARDecoderInputDialogState,
                                    missionARMoonBaseDialogState,
                                    missionARBankInputDialogState,
                                    missionARCarInputDialogState,
                                    missionARContainerInputDialogState,
                                    missionPhotoSubmitDialogState,
                                    missionPhotoShutterButtonState);
                });
                break;

            case "photo":
                missionPhotoDialog.SetActive(true);
                // The TAKE PICTURE listener is removed so the button resumes instead of restarting
                // the camera.
                missionPhotoButton.onClick.RemoveAllListeners();
                missionPhotoButtonText.text = "RESUME";
                missionPhotoSubmitDialogState = missionPhotoSubmitDialog.activeSelf;
                missionPhotoSubmitDialog.SetActive(false);
                missionPhotoButtons.SetActive(false);
                missionPhotoShutterButtonState = missionPhotoShutterButton.activeSelf;
                missionPhotoShutterButton.SetActive(false);
                // Only the Camera component is disabled, so the photo camera object stays active
                // during the pause.
                missionPhotoCamera.GetComponent<Camera>().enabled = false;

                missionPhotoButton.onClick.AddListener(delegate
                {
                    ResumeMission(hintMessageDialogState,
                                    hintFullScreenButtonState,
                                    missionARButtonsState,
                                    missionARSafeRescanButtonState,
                                    pointCloudParticleState,
                                    missionARSafeDialogState,
                                    missionARDecoderInputDialogState,
                                    missionARMoonBaseDialogState,
                                    missionARBankInputDialogState,
                                    missionARCarInputDialogState,
                                    missionARContainerInputDialogState,
                                    missionPhotoSubmitDialogState,
                                    missionPhotoShutterButtonState);
                });
                break;
        }
    }

    public void ResumeMission(bool hintMessageDialogState,
                                bool hintFullScreenButtonState,
                                bool missionARButtonsState,
                                bool missionARSafeRescanButtonState,
                                bool pointCloudParticleState,
                                bool missionARSafeDialogState,
                                bool missionARDecoderInputDialogState,
                                bool missionARMoonBaseDialogState,
                                bool missionARBankInputDialogState,
                                bool missionARCarInputDialogState,
                                bool missionARContainerInputDialogState,
                                bool missionPhotoSubmitDialogState,
                                bool missionPhotoShutterButtonState)
    {
        // Hides the map and menus again for the full-screen view.
        SetMenuActiveState(false);
        hintMessageDialog.SetActive(hintMessageDialogState);
        hintFullScreenButton.SetActive(hintFullScreenButtonState);
        // The back button is shown again for both photo and AR.
        backToDialogFullScreenButton.SetActive(true);

        switch (StaticVars.missionType)
        {
            case "ar":
                missionARQuitButton.SetActive(true);
                missionARDialog.SetActive(false);
                missionARButtons.SetActive(missionARButtonsState);
                // Turns the AR camera and light back on; the session was not turned off during the
                // pause.
                ARCamera.SetActive(true);

                // Placement components are re-enabled only if placement was still running.
                if (GetComponent<MeshPosition>())
                {
                    GetComponent<MeshPosition>().enabled = true;
                    GetComponent<MeshRotate>().enabled = true;
                }

                // Restores trackables as they were, shown while scanning or hidden after
                // placement.
                trackables.SetActive(pointCloudParticleState);
                directionalLight.SetActive(true);

                switch (StaticVars.missionARObject)
                {
                    case "safe":
                        missionARSafeDialog.SetActive(missionARSafeDialogState);
                        missionARSafeRescanButton.SetActive(missionARSafeRescanButtonState);
                        break;

                    case "safe2":
                        missionARSafeDialog.SetActive(missionARSafeDialogState);
                        missionARSafeRescanButton.SetActive(missionARSafeRescanButtonState);
                        break;

                    case "decoder":
                        missionARDecoderInputDialog.SetActive(missionARDecoderInputDialogState);
                        break;

                    case "moonbase":
                        missionARMoonBaseDialog.SetActive(missionARMoonBaseDialogState);
                        break;

                    case "bank":
                        missionARBankInputDialog.SetActive(missionARBankInputDialogState);
                        break;

                    case "car":
                        missionARCarInputDialog.SetActive(missionARCarInputDialogState);
                        break;

                    case "container":
                        missionARContainerInputDialog.SetActive(missionARContainerInputDialogState);
                        break;
                }
                break;

            case "photo":
                missionPhotoDialog.SetActive(false);
                // The submit dialog and shutter are restored as they were, so a photo taken before
                // the pause can still be submitted.
                missionPhotoSubmitDialog.SetActive(missionPhotoSubmitDialogState);
                missionPhotoButtons.SetActive(true);
                missionPhotoShutterButton.SetActive(missionPhotoShutterButtonState);
                missionPhotoCamera.GetComponent<Camera>().enabled = true;
                break;
        }
    }

    private void OnDisable()
    {
        // Removes only the listeners added in code; RemoveAllListeners leaves listeners set in the
        // Inspector in place.
        missionPhotoButton.onClick.RemoveAllListeners();
        missionARButton.onClick.RemoveAllListeners();
        missionARQuitButtonYes.onClick.RemoveAllListeners();
        missionARQuitButtonNo.onClick.RemoveAllListeners();
        missionARQuitButtonComponent.onClick.RemoveAllListeners();
        missionARSafeRescanButtonYes.onClick.RemoveAllListeners();
        missionARSafeRescanButtonNo.onClick.RemoveAllListeners();
        missionARSafeRescanButtonComponent.onClick.RemoveAllListeners();
    }
}
