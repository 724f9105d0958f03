// Stand-ins for the outside code the scripts call besides the engine, each plain:
// Unity's UI (Text, Button), Unity's Standard Assets (AutoCam, Grayscale) and the ad service
// (AdMediator), which only says that an ad would show.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
	public class Button : Component { public bool interactable = true; }
}

namespace UnityStandardAssets.Cameras
{
	public class AutoCam : MonoBehaviour { public Transform Target; }
}

namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : MonoBehaviour { }
}

public static class AdMediator
{
	public static void showInterstitial() => Console.WriteLine("ad: an interstitial would show here");
}
