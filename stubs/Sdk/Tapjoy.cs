// Stand-in for the Tapjoy SDK (not the real one): it shows no content and answers no server;
// the host says what the network has (Online, Balance, CurrencyName, TJPlacement.ContentOnServer).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

#pragma warning disable 0067, 0414 // events the stand-in never raises, but src subscribes

namespace TapjoyUnity
{
	/// The game supplies the user id by subclassing this.
	public abstract class TapjoyRuntimeCallbacks
	{
		public abstract string GetFyberUserId();
	}

	/// The SDK object: connects when it starts.
	public class TapjoyComponent : MonoBehaviour
	{
		void Start() { if (!Tapjoy.IsConnected) Tapjoy.Connect(); }
	}

	/// Connection, currency and their events; the server's answers come from the host.
	public static class Tapjoy
	{
		public static bool Online = true;
		public static string CurrencyName = "Coins";
		public static int Balance;
		static int reported;
		static bool connecting;

		public static bool IsConnected { get; private set; }

		public static event Action OnConnectSuccess, OnConnectFailure, OnVideoStart, OnVideoComplete;
		public static event Action<string, int> OnAwardCurrencyResponse, OnSpendCurrencyResponse,
			OnGetCurrencyBalanceResponse, OnEarnedCurrency;
		public static event Action<string> OnAwardCurrencyResponseFailure, OnSpendCurrencyResponseFailure,
			OnGetCurrencyBalanceResponseFailure, OnVideoError;

		static Tapjoy()
		{
			UnityEngine.Host.Resetting += () => {
				Online = true; CurrencyName = "Coins"; Balance = 0; reported = 0; connecting = false; IsConnected = false;
				OnConnectSuccess = OnConnectFailure = OnVideoStart = OnVideoComplete = null;
				OnAwardCurrencyResponse = OnSpendCurrencyResponse = OnGetCurrencyBalanceResponse = OnEarnedCurrency = null;
				OnAwardCurrencyResponseFailure = OnSpendCurrencyResponseFailure = OnGetCurrencyBalanceResponseFailure = OnVideoError = null;
			};
		}

		public static void Connect()
		{
			if (connecting) return;
			connecting = true;
			Debug.Log("Tapjoy: connecting user '" + UserId() + "'");
			UnityEngine.Host.NextFrame(() => {
				connecting = false;
				if (Online) {
					IsConnected = true;
					if (OnConnectSuccess != null) OnConnectSuccess();
				} else if (OnConnectFailure != null) OnConnectFailure();
			});
		}

		static string UserId()
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && !t.IsAbstract && t.IsSubclassOf(typeof(TapjoyRuntimeCallbacks)))
						return ((TapjoyRuntimeCallbacks)Activator.CreateInstance(t)).GetFyberUserId();
			}
			return "";
		}

		public static void GetCurrencyBalance()
		{
			if (!IsConnected) {
				if (OnGetCurrencyBalanceResponseFailure != null) OnGetCurrencyBalanceResponseFailure("not connected");
				return;
			}
			// The earned event fires within this call; the real SDK answers from its server later.
			int growth = Balance - reported;
			reported = Balance;
			if (growth > 0 && OnEarnedCurrency != null) OnEarnedCurrency(CurrencyName, growth);
			if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(CurrencyName, Balance);
		}
	}

	/// A purchase or reward request from shown content.
	public class TJActionRequest
	{
		public void Completed() { }
	}

	/// A named placement; content exists when the host lists the name in ContentOnServer.
	public class TJPlacement
	{
		public static HashSet<string> ContentOnServer = new HashSet<string>();

		public static event Action<TJPlacement> OnRequestSuccess, OnContentReady, OnContentShow, OnContentDismiss;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		static TJPlacement()
		{
			UnityEngine.Host.Resetting += () => {
				ContentOnServer = new HashSet<string>();
				OnRequestSuccess = OnContentReady = OnContentShow = OnContentDismiss = null;
				OnRequestFailure = null; OnPurchaseRequest = null; OnRewardRequest = null;
			};
		}

		readonly string name;
		bool available;

		TJPlacement(string name) { this.name = name; }

		public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }
		public string GetName() { return name; }
		public bool IsContentAvailable() { return available; }
		public bool IsContentReady() { return available; }

		public void RequestContent()
		{
			if (!Tapjoy.IsConnected) {
				if (OnRequestFailure != null) OnRequestFailure(this, "not connected");
				return;
			}
			// Answers come back within the call; in the real SDK they arrive after a server round
			// trip.
			available = ContentOnServer.Contains(name);
			if (OnRequestSuccess != null) OnRequestSuccess(this);
			if (available && OnContentReady != null) OnContentReady(this);
		}

		public void ShowContent()
		{
			if (!available) return;
			available = false;
			Debug.Log("Tapjoy: showing " + name);
			// Show and dismiss fire together; the real SDK dismisses only when the viewer closes
			// the content.
			if (OnContentShow != null) OnContentShow(this);
			if (OnContentDismiss != null) OnContentDismiss(this);
		}
	}
}
