// Stand-in for the map plug-in: the map's control on "Tileset map" and its markers. No map is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnlineMapsControlBase : MonoBehaviour
{
    public static OnlineMapsControlBase instance;

    public bool allowUserControl = true;

    // A new map starts without markers.
    void Awake()
    {
        instance = this;
        OnlineMapsMarkerManager.items.Clear();
    }
}

public class OnlineMapsMarker
{
    public string label;
    public Vector2 position;
    public bool enabled = true;
    public Action<OnlineMapsMarker> OnClick;
}

public static class OnlineMapsMarkerManager
{
    public static List<OnlineMapsMarker> items = new List<OnlineMapsMarker>();

    public static OnlineMapsMarker CreateItem(Vector2 lngLat, string label)
    {
        OnlineMapsMarker marker = new OnlineMapsMarker { position = lngLat, label = label };
        items.Add(marker);
        return marker;
    }
}
