// The host: runs the player's commands on the scene, a frame each, and prints the screen.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;

public class Host
{
    public Main main;

    public Host()
    {
        main = Scene.Build();
        Engine.Step();
    }

    // One command, then the screen. Clicks, taps and typing need the UI raycaster on.
    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        string[] numbers = argument.Split(' ');
        bool uiOn = Scene.objects["Canvas"].GetComponent<GraphicRaycaster>().enabled;
        Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        string note = "";

        switch (words[0])
        {
            case "click":
                note = uiOn ? Click(argument) : "";
                break;

            case "type":
                InputField field = Find<InputField>(numbers[0]);
                note = field == null || !field.interactable ? "cannot type in " + numbers[0] + "\n" : "";

                if (uiOn && note == "")
                {
                    field.text = argument.Substring(numbers[0].Length).Trim();
                }
                break;

            case "gps":
                Input.location.lastData = new LocationInfo { latitude = Number(numbers[0]), longitude = Number(numbers[1]) };
                break;

            case "marker":
                OnlineMapsMarker marker = OnlineMapsMarkerManager.items.Find(m => m.label == argument && m.enabled);

                if (marker != null && Scene.objects["Tileset map"].GetComponent<BoxCollider>().enabled)
                {
                    marker.OnClick(marker);
                }
                else
                {
                    note = "no marker to tap: " + argument + "\n";
                }
                break;

            case "tap":
                Physics.tappedObject = uiOn ? argument : null;
                Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = center } };
                break;

            case "drag":
                Vector2 delta = new Vector2(Number(numbers[0]), Number(numbers[1]));
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = center + delta, deltaPosition = delta } };
                break;

            case "twist":
                // The second finger circles the first, clockwise for positive degrees.
                float before = 0f, after = -Number(argument) * Mathf.Deg2Rad;
                Vector2 end = new Vector2(200f * Mathf.Cos(after), 200f * Mathf.Sin(after));
                Vector2 start = new Vector2(200f * Mathf.Cos(before), 200f * Mathf.Sin(before));
                Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = center }, new Touch { phase = TouchPhase.Moved, position = center + end, deltaPosition = end - start } };
                break;

            case "wait":
                for (int frame = 1; frame < Mathf.Ceil(Number(argument) / Time.deltaTime - 0.001f) && !Application.quitRequested; frame++)
                {
                    Engine.Step();
                }
                break;

            default:
                return "commands: click NAME, type NAME TEXT, gps LAT LNG, marker LABEL, tap NAME, drag DX DY, twist DEGREES, wait SECONDS, quit";
        }

        Engine.Step();
        Input.touches = new Touch[0];
        Physics.tappedObject = null;
        return note + PrintScreen();
    }

    private string Click(string name)
    {
        GameObject gameObject = GameObject.Find(name);
        Toggle toggle = Find<Toggle>(name);
        Button button = Find<Button>(name);

        if (gameObject == null || (toggle == null && button == null))
        {
            return "nothing to click: " + name + "\n";
        }

        EventSystem.current.currentSelectedGameObject = gameObject;

        if (toggle != null && toggle.interactable)
        {
            // In a group a click turns the toggle on; alone it flips.
            toggle.isOn = toggle.group != null || !toggle.isOn;
        }
        else if (button != null && button.interactable)
        {
            button.onClick.Invoke();
        }

        return "";
    }

    private static T Find<T>(string name)
    {
        GameObject gameObject = GameObject.Find(name);
        return gameObject == null ? default(T) : gameObject.GetComponent<T>();
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public string PrintScreen()
    {
        StringBuilder screen = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "--- {0:0.0} s\n", Time.time));

        if (Scene.objects["Camera2D-Map"].activeInHierarchy)
        {
            screen.Append("map, markers:");
            OnlineMapsMarkerManager.items.FindAll(m => m.enabled).ForEach(m => screen.Append(" [" + m.label + "]"));
            screen.AppendLine();
        }

        PrintObject(Scene.objects["Canvas"].transform, screen, "");

        if (Scene.objects["ARCamera"].activeInHierarchy || Scene.objects["AR Session"].GetComponent<ARSession>().enabled)
        {
            screen.AppendLine(string.Format("AR camera {0}, session {1}, light {2}, trackables {3}", OnOff(Scene.objects["ARCamera"].activeSelf), OnOff(Scene.objects["AR Session"].GetComponent<ARSession>().enabled), OnOff(Scene.objects["Directional light"].activeSelf), OnOff(Scene.objects["Trackables"].activeSelf)));
        }

        if (GameObject.Find("MeshParent") != null && StaticVars.meshSelected != null)
        {
            Transform mesh = StaticVars.meshSelected;
            screen.Append("mesh " + mesh.name + " at " + mesh.position + " yaw " + Round(mesh.localEulerAngles.y));

            for (int i = 0; i < mesh.childCount; i++)
            {
                float yaw = mesh.GetChild(i).localEulerAngles.y;
                screen.Append(yaw != 0f ? ", " + mesh.GetChild(i).name + " yaw " + Round(yaw) : "");
            }

            screen.AppendLine();
        }

        if (Scene.objects["MissionPhotoCamera"].activeSelf)
        {
            screen.AppendLine("photo camera " + (Scene.objects["MissionPhotoCamera"].GetComponent<Camera>().enabled ? "on" : "component off"));
        }

        AudioSource music = StaticVars.audioSource[0];
        AudioSource sound = StaticVars.audioSource[1];
        screen.Append(music.isPlaying && !music.mute ? "music " + music.clip.name + (music.loop ? " (looped)\n" : "\n") : "");
        screen.Append(sound.isPlaying ? "sound " + sound.clip.name + "\n" : "");
        screen.Append(Scene.objects["Canvas"].GetComponent<GraphicRaycaster>().enabled ? "" : "UI input off\n");
        screen.Append(Application.quitRequested ? "application quit\n" : "");
        return screen.ToString();
    }

    private static void PrintObject(Transform transform, StringBuilder screen, string indent)
    {
        GameObject gameObject = transform.gameObject;

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (gameObject.name != "Canvas")
        {
            string line = indent + gameObject.name;
            Text text = gameObject.GetComponent<Text>();
            InputField field = gameObject.GetComponent<InputField>();
            Toggle toggle = gameObject.GetComponent<Toggle>();
            Selectable selectable = gameObject.GetComponent<Selectable>();
            RawImage rawImage = gameObject.GetComponent<RawImage>();
            Image image = gameObject.GetComponent<Image>();

            line += text != null ? ": " + text.text.TrimEnd('\n').Replace("\n", " / ") : "";
            line += field != null ? " [" + field.text + "]" : "";
            line += toggle != null ? (toggle.isOn ? " on" : " off") : "";
            line += selectable != null && !selectable.interactable ? " (not interactable)" : "";
            line += rawImage != null && rawImage.texture != null ? " image " + (rawImage.texture.name ?? "downloaded") + " " + rawImage.texture.width + "x" + rawImage.texture.height : "";
            line += image != null && image.sprite != null ? " background " + image.sprite.name : "";
            screen.AppendLine(line);
            indent += "  ";
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            PrintObject(transform.GetChild(i), screen, indent);
        }
    }

    private static string OnOff(bool on)
    {
        return on ? "on" : "off";
    }

    // Angles from -180 to 180, so a door turned back shows as negative.
    private static string Round(float angle)
    {
        return Math.Round(angle > 180f ? angle - 360f : angle, 1).ToString(CultureInfo.InvariantCulture);
    }
}
