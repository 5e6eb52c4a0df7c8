// Stand-in for the Google Analytics SDK (not the real one): it sends no hit and answers no server;
// each hit prints one line, and the host says what the network has (nothing is needed here).
using UnityEngine;

/// The analytics object in the scene; each hit prints one line.
public class GoogleAnalyticsV4 : MonoBehaviour
{
	public string androidTrackingCode, IOSTrackingCode, otherTrackingCode;
	public string productName, bundleVersion, bundleIdentifier;

	public void StartSession() { Debug.Log("GA session started: " + productName); }
	public void LogScreen(string title) { Debug.Log("GA screen: " + title); }
	public void LogEvent(EventHitBuilder hit) { Debug.Log("GA event: " + hit.EventCategory + " / " + hit.EventAction); }
}

/// An event hit built by chained setters.
public class EventHitBuilder
{
	public string EventCategory { get; private set; }
	public string EventAction { get; private set; }

	public EventHitBuilder SetEventCategory(string category) { EventCategory = category; return this; }
	public EventHitBuilder SetEventAction(string action) { EventAction = action; return this; }
}
