using System;
using System.Text;
using KSP.UI.Screens;
using UnityEngine;

namespace Payroll {
	[KSPAddon (KSPAddon.Startup.Instantly, false)]
	public class PayrollManager : MonoBehaviour {
		/// <summary>
		/// Last update date.
		/// </summary>
		public static int _lastUpdate = 0;

		/// <summary>
		/// The paying interval, depending on whether kerbin time is enabled or disabled.
		/// </summary>
		private double _interval;

		/// <summary>
		/// The KSP Game.
		/// </summary>
		private Game game;

		/// <summary>
		/// The button.
		/// </summary>
		public static ApplicationLauncherButton button;

		/// <summary>
		/// The instance.
		/// </summary>
		public static PayrollManager Instance;

		/// <summary>
		/// Awake method from MonoBehavior, add the listener that triggers when the KSP app is ready to
		/// initialize. Set the day interval to pay the employes according to kerbin time or normal
		/// time.
		/// </summary>
		public void Awake () {
			game = HighLogic.CurrentGame;
			GameEvents.onGUIApplicationLauncherReady.Add (onGUIApplicationLauncherReady);
			if (GameSettings.KERBIN_TIME) {
				// A Kerbin day is 6 hours, or 21600 seconds.
				_interval = 21600.0;
			}
			else {
				// An Earth day is 24 hours, or 86400 seconds.
				_interval = 86400.0;
			}
			if (HighLogic.LoadedSceneHasPlanetarium)
				_lastUpdate = (int)Math.Floor (Planetarium.GetUniversalTime () / _interval);
		}

		/// <summary>
		/// Start method from MonoBehavior.
		/// </summary>
		public void Start () {
			if (Instance != null) {
				// Only the newest manager stays referenced by Instance; the previous component is
				// destroyed.
				Destroy (Instance);
			}
			Instance = this;
		}

		/// <summary>
		/// MonoBehavior OnDestroy: removes the listener that Awake added.
		/// </summary>
		public void OnDestroy () {
			GameEvents.onGUIApplicationLauncherReady.Remove (onGUIApplicationLauncherReady);
		}

		/// <summary>
		/// MonoBehavior Update.
		/// </summary>
		private void Update () {
			if (HighLogic.LoadedSceneHasPlanetarium) {
				int currentDay = (int)Math.Floor (Planetarium.GetUniversalTime () / _interval);
				// Day index is whole intervals of universal time, e.g. 50000 s with Kerbin time
				// gives floor(50000 / 21600) = 2. If several days pass between frames, wages are
				// charged only once and _lastUpdate jumps straight to the latest day.
				if(currentDay > _lastUpdate) {
					Debug.Log("_lastUpdate=" + _lastUpdate + ", currentDay=" + currentDay);
					// Set before paying so the wages for this day are charged only once.
					_lastUpdate = currentDay;
					StringBuilder messageText = new StringBuilder();
					messageText.AppendLine("Funds were substracted to pay your kerbonauts");
					messageText.AppendLine("Current crew members:");
					foreach(ProtoCrewMember pcm in game.CrewRoster.Crew) {
						messageText.Append(pcm.name);
						// Only Assigned and Available crew are charged; members with any other
						// status cost nothing.
						if(pcm.rosterStatus.Equals(ProtoCrewMember.RosterStatus.Assigned)) {
							messageText.AppendLine(" is assigned. Cost per day= " + 1200);
							if (Funding.Instance != null) Funding.Instance.Funds -= 1200.0;
						}
						else if(pcm.rosterStatus.Equals(ProtoCrewMember.RosterStatus.Available)) {
							messageText.AppendLine(" is available. Cost per day= " + 600);
							if (Funding.Instance != null) Funding.Instance.Funds -= 600.0;
						}

					}
					MessageSystem.Message m = new MessageSystem.Message("Paid wages", messageText.ToString(), MessageSystemButton.MessageButtonColor.YELLOW, MessageSystemButton.ButtonIcons.ALERT);
					MessageSystem.Instance.AddMessage(m);
				}
			}
		}

		/// <summary>
		/// Method to launch when the application is ready.
		/// </summary>
		private void onGUIApplicationLauncherReady () {
			// The button is static, so it is added only once across instances.
			if (button == null) {
				button = ApplicationLauncher.Instance.AddModApplication (
					           onAppLauncherToggleOn,
					           onAppLauncherToggleOff,
					           onAppLauncherHover,
					           onAppLauncherHoverOut,
					           onAppLauncherEnable,
					           onAppLauncherDisable,
					           ApplicationLauncher.AppScenes.SPACECENTER,
					           GameDatabase.Instance.GetTexture ("Payroll/Textures/icon_button_stock", false)
				           );
			}
		}

		/// <summary>
		/// Method to execute when the button toggled on.
		/// </summary>
		private void onAppLauncherToggleOn () {
			print ("Toggled on");
		}

		/// <summary>
		/// Method to execute when the button toggled off.
		/// </summary>
		private void onAppLauncherToggleOff () {
			print ("Toggled off");
		}

		/// <summary>
		/// Method to execute when hover the application launcher button.
		/// </summary>
		private void onAppLauncherHover () {
		}

		/// <summary>
		/// Method to execute when exit an hover of the application launcher button.
		/// </summary>
		private void onAppLauncherHoverOut () {
		}

		/// <summary>
		/// Method to execute when the button is enabled.
		/// </summary>
		private void onAppLauncherEnable () {
		}

		/// <summary>
		/// Method to execute when the button is disabled.
		/// </summary>
		private void onAppLauncherDisable () {
		}

	}
}
