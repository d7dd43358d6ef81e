// The game screen's scene, built in code as the engine would load it: every object that Main finds,
// under its parent, with the components that its name's suffix gives, then the Inspector's fields
// and listeners.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;

public static class Scene
{
    // Parent, then its children. Under Canvas: -Text/-Label Text, -Button Button, -Toggle Toggle,
    // -InputField InputField, -Image Image, -RawImage RawImage (a mission image carries a Button).
    private static readonly string[,] layout =
    {
        { "", "Processing|Camera2D-Map|Tileset map|Camera2D-Video|VideoPlane|Directional light|AR Session|AR Session Origin|Trackables|Camera3D-AR-DEBUG|MissionPhotoCamera|Canvas" },
        { "AR Session Origin", "ARCamera" },
        { "Canvas", "TopBar|BottomBar|OptionsDialog|RankingDialog|QuitDialog|DistanceDialog|HintMessageDialog|HintFullScreen-Button|ImageInlayFullScreen|BackToDialogFullScreen-Button|GameFinalDialog|MissionSuccessfullDialog|MissionFailDialog|MissionText|MissionMC|MissionPhoto|MissionPhotoButtons|MissionPhotoSubmitDialog|MissionPhotoRewardDialog|MissionARDialog|MissionARButtons|MissionARQuitDialog|MissionARQuit-Button|MissionARSafe|MissionARSafeRescanDialog|MissionARSafeRescan-Button|MissionARDecoder|MissionARMoonBase|MissionARBank|MissionARCar|MissionARContainer" },
        { "TopBar", "TeamName-Text|Score-Text" },
        { "BottomBar", "OptionsOpen-Button|RankingOpen-Button|QuitOpen-Button" },
        { "OptionsDialog", "OptionsDialogMusic-Toggle|OptionsDialogClose-Button" },
        { "RankingDialog", "RankingDialog-RawImage|RankingPosition-Text|RankingTeamName-Text|RankingScore-Text|RankingDialogClose-Button" },
        { "QuitDialog", "Quit-RawImage|QuitInput-InputField|QuitSubmit-Button|QuitDialogClose-Button" },
        { "HintMessageDialog", "HintMessage-Text" },
        { "ImageInlayFullScreen", "ImageInlayFullScreen-RawImage|ImageInlayFullScreen-Button" },
        { "GameFinalDialog", "GameFinalMessage-Text" },
        { "MissionText", "MissionText-Image|MissionText-RawImage|MissionTextTitle-Text|MissionTextQuestion-Text|MissionText-InputField|MissionText-Button|MissionTextHint-Button" },
        { "MissionMC", "MissionMC-Image|MissionMC-RawImage|MissionMCTitle-Text|MissionMCQuestion-Text|MissionMC-1-Toggle|MissionMC-2-Toggle|MissionMC-3-Toggle|MissionMC-4-Toggle|MissionMC-Button|MissionMCHint-Button" },
        { "MissionMC-1-Toggle", "MissionMC-1-Label" },
        { "MissionMC-2-Toggle", "MissionMC-2-Label" },
        { "MissionMC-3-Toggle", "MissionMC-3-Label" },
        { "MissionMC-4-Toggle", "MissionMC-4-Label" },
        { "MissionPhoto", "MissionPhoto-RawImage|MissionPhotoTitle-Text|MissionPhotoQuestion-Text|MissionPhoto-Button" },
        { "MissionPhoto-Button", "MissionPhoto-Text" },
        { "MissionPhotoButtons", "MissionPhotoShutter-Button" },
        { "MissionPhotoSubmitDialog", "MissionPhotoSubmit-Button" },
        { "MissionPhotoRewardDialog", "MissionPhotoRewardMessage-Text" },
        { "MissionARDialog", "MissionAR-RawImage|MissionARTitle-Text|MissionARQuestion-Text|MissionAR-Button" },
        { "MissionAR-Button", "MissionAR-Text" },
        { "MissionARButtons", "Scan-Toggle|Place-Toggle|Play-Toggle|GuidanceMessage-Text" },
        { "MissionARQuitDialog", "MissionARQuitYes-Button|MissionARQuitNo-Button" },
        { "MissionARSafe", "MissionARSafe-Image|MissionARSafeMessage-Text" },
        { "MissionARSafeRescanDialog", "MissionARSafeRescanYes-Button|MissionARSafeRescanNo-Button" },
        { "MissionARDecoder", "MissionARDecoder-Image|MissionARDecoder-InputField|MissionARDecoder-Button" },
        { "MissionARMoonBase", "MissionARMoonBaseTimer-Text|MissionARMoonBaseBombIcon-Image" },
        { "MissionARBank", "MissionARBank-Image|MissionARBank-InputField|MissionARBank-Button" },
        { "MissionARCar", "MissionARCar-Image|MissionARCar-InputField|MissionARCar-Button" },
        { "MissionARContainer", "MissionARContainer-Image|MissionARContainer-InputField|MissionARContainer-Button" },
    };

    public static Dictionary<string, GameObject> objects;

    public static Main Build()
    {
        Engine.Reset();
        objects = new Dictionary<string, GameObject>();

        for (int row = 0; row < layout.GetLength(0); row++)
        {
            foreach (string name in layout[row, 1].Split('|'))
            {
                GameObject parent = layout[row, 0] == "" ? null : objects[layout[row, 0]];
                bool ui = parent != null && (parent.name == "Canvas" || parent.GetComponent<RectTransform>() != null);
                GameObject gameObject = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                gameObject.transform.parent = parent == null ? null : parent.transform;
                objects[name] = gameObject;
                AddComponents(gameObject);
            }
        }

        objects["ARCamera"].transform.localEulerAngles = new Vector3(30f, 0f, 0f);
        Get<Toggle>("OptionsDialogMusic-Toggle").isOn = true;

        GameObject processing = objects["Processing"];
        Main main = processing.AddComponent<Main>();
        processing.AddComponent<OnlineMap>();
        processing.AddComponent<Timer>();
        processing.AddComponent<MissionPhoto>();
        processing.AddComponent<MediaPlayerCtrl>();

        //Inspector fields
        main.teamName = Get<Text>("TeamName-Text");
        main.score = Get<Text>("Score-Text");
        main.menuButtons = new[] { Get<Button>("OptionsOpen-Button"), Get<Button>("RankingOpen-Button"), Get<Button>("QuitOpen-Button") };
        main.topBar = objects["TopBar"];
        main.bottomBar = objects["BottomBar"];
        main.optionsDialog = objects["OptionsDialog"];
        main.optionsDialogMusicToggle = Get<Toggle>("OptionsDialogMusic-Toggle");
        main.distanceDialog = objects["DistanceDialog"];
        main.missionSuccessfullDialog = objects["MissionSuccessfullDialog"];
        main.missionFailDialog = objects["MissionFailDialog"];
        main.missionPhotoButtons = objects["MissionPhotoButtons"];
        main.missionPhotoCamera = objects["MissionPhotoCamera"];
        main.missionPhotoShutterButton = objects["MissionPhotoShutter-Button"];
        main.missionPhotoSubmitDialog = objects["MissionPhotoSubmitDialog"];

        //Inspector listeners
        Listen(main.MenuBottomButtonEvents, "OptionsOpen-Button", "RankingOpen-Button", "QuitOpen-Button", "OptionsDialogClose-Button", "RankingDialogClose-Button", "QuitDialogClose-Button");
        Listen(main.OptionsDialogMusicToggle, "OptionsDialogMusic-Toggle");
        Listen(main.QuitGameInputFieldValueChange, "QuitInput-InputField");
        Listen(main.QuitGameSubmit, "QuitSubmit-Button");
        Listen(main.ShowHint, "MissionTextHint-Button", "MissionMCHint-Button", "HintFullScreen-Button");
        Listen(main.MissionTextSubmitWrapper, "MissionText-Button");
        Listen(main.MissionMCSubmitWrapper, "MissionMC-Button");
        Listen(main.MissionPhotoTakePhoto, "MissionPhotoShutter-Button");
        Listen(main.MissionPhotoSubmitPhotoWrapper, "MissionPhotoSubmit-Button");
        Listen(main.MissionARScanButton, "Scan-Toggle");
        Listen(main.MissionARPlaceButton, "Place-Toggle");
        Listen(main.MissionARPlayButton, "Play-Toggle");
        Listen(main.MissionARDecoderInputSubmitWrapper, "MissionARDecoder-Button");
        Listen(main.MissionARBankInputSubmitWrapper, "MissionARBank-Button");
        Listen(main.MissionARCarInputSubmitWrapper, "MissionARCar-Button");
        Listen(main.MissionARContainerInputSubmitWrapper, "MissionARContainer-Button");
        Listen(main.ImageInlayFullScreen, "MissionText-RawImage", "MissionMC-RawImage", "MissionPhoto-RawImage", "MissionAR-RawImage", "ImageInlayFullScreen-Button");
        Listen(main.BackToDialogFullScreen, "BackToDialogFullScreen-Button");

        foreach (string name in new[] { "OptionsDialog", "DistanceDialog", "MissionSuccessfullDialog", "MissionFailDialog", "MissionPhotoButtons", "MissionPhotoSubmitDialog", "MissionPhotoCamera" })
        {
            objects[name].SetActive(false);
        }

        return main;
    }

    private static T Get<T>(string name)
    {
        return objects[name].GetComponent<T>();
    }

    private static void AddComponents(GameObject gameObject)
    {
        string name = gameObject.name;

        switch (name)
        {
            case "Camera2D-Map":
            case "Camera2D-Video":
            case "ARCamera":
            case "Camera3D-AR-DEBUG":
            case "MissionPhotoCamera":
                gameObject.AddComponent<Camera>();
                return;

            case "Tileset map":
                gameObject.AddComponent<Renderer>();
                gameObject.AddComponent<BoxCollider>();
                gameObject.AddComponent<OnlineMapsControlBase>();
                return;

            case "AR Session":
                gameObject.AddComponent<ARSession>();
                return;

            case "AR Session Origin":
                gameObject.AddComponent<ARRaycastManager>();
                return;

            case "Canvas":
                gameObject.AddComponent<GraphicRaycaster>();
                return;

            case "MissionMC":
            case "MissionARButtons":
                gameObject.AddComponent<ToggleGroup>();
                return;
        }

        if (name.EndsWith("-Text") || name.EndsWith("-Label"))
        {
            gameObject.AddComponent<Text>();
        }
        else if (name.EndsWith("-Button"))
        {
            gameObject.AddComponent<Button>();
        }
        else if (name.EndsWith("-Toggle"))
        {
            Toggle toggle = gameObject.AddComponent<Toggle>();
            ToggleGroup group = gameObject.transform.parent.GetComponent<ToggleGroup>();

            if (group != null)
            {
                toggle.group = group;
            }
        }
        else if (name.EndsWith("-InputField"))
        {
            gameObject.AddComponent<InputField>();
        }
        else if (name.EndsWith("-RawImage"))
        {
            gameObject.AddComponent<RawImage>();

            if (name.StartsWith("Mission"))
            {
                gameObject.AddComponent<Button>();
            }
        }
        else if (name.EndsWith("-Image"))
        {
            gameObject.AddComponent<Image>();
        }
    }

    private static void Listen(UnityAction action, params string[] names)
    {
        foreach (string name in names)
        {
            GameObject gameObject = objects[name];

            if (gameObject.GetComponent<Toggle>() != null)
            {
                gameObject.GetComponent<Toggle>().onValueChanged.AddListener(value => action());
            }
            else if (gameObject.GetComponent<InputField>() != null)
            {
                gameObject.GetComponent<InputField>().onValueChanged.AddListener(value => action());
            }
            else
            {
                gameObject.GetComponent<Button>().onClick.AddListener(action);
            }
        }
    }
}
