/*
 * Drives the loading screen. Awake starts Facebook setup and connects to the gate server only when
 * there is no connected socket; otherwise it closes loading and shows the tap-to-play group. It
 * then wires up the push notification callbacks. Start loads saved settings into Config.SETTING
 * and applies the volume, and tapping play logs in and runs the post-login steps only on success.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
		public PumpJackManager PumpJackManager;
		public GameObject objGroupLoading;
		public GameObject objGroupTapToPlay;

		void Awake ()
		{
				InitFaceBook ();
		
				// 연결상태 체크 
				if (PumpJackManager.socket == null || !PumpJackManager.socket.isConnected) {
						PumpJackManager.ConnectGateServer (delegate(bool obj) {

				}, false);
				} else {
						PumpJackManager.CloseLoading ();
						objGroupLoading.SetActive (false);
						objGroupTapToPlay.SetActive (true);
				}

				// Defaults to on; any nonzero stored value counts as on here, while Init treats
				// only 1 as on.
				bool notification = AvoEx.EncryptPrefs.GetInt ("NOTIFICATION", 1) != 0 ? true : false;

				Pushwoosh.ApplicationCode = "YOUR_PUSHWOOSH_APP_CODE";
				Pushwoosh.GcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";

				// add callbacks for Push Notifications registration
				Pushwoosh.Instance.OnRegisteredForPushNotifications += OnRegisteredForPushNotifications;
				Pushwoosh.Instance.OnFailedToRegisteredForPushNotifications += OnFailedToRegisteredForPushNotifications;
				// subscribe to pushes
				Pushwoosh.Instance.OnPushNotificationsReceived += OnPushNotificationsReceived;
			
				//reset badges on start
				Pushwoosh.Instance.SetBadgeNumber(0);

				// Register for Push Notifications
				if (notification) {
					// The callbacks and badge reset above run regardless; only registration
					// depends on the setting.
					Pushwoosh.Instance.RegisterForPushNotifications ();
				}
			
		}

		void InitFaceBook ()
		{
				// Initializes only once; an already initialized SDK is left alone.
				if (!Facebook.Unity.FB.IsInitialized) {
						Facebook.Unity.FB.Init (InitCallback, OnHideUnity, null);
				} else {
				}
		}

		void InitCallback ()
		{
		}

		void OnHideUnity (bool isUnityShown)
		{
				// Pauses game time while Unity is hidden and restores normal speed when it is
				// shown.
				if (!isUnityShown) {
						Time.timeScale = 0f;
				} else {
						Time.timeScale = 1f;
				}
		}


		void Start ()
		{
		
				Init ();
				GameObject.Find ("SoundsManager").GetComponent<SoundsManager> ().CheckBgm ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void Init ()
		{
				// Each toggle below defaults to 1; a stored 0 or 2 both read as false.
				Config.SETTING.LANGUAGE = AvoEx.EncryptPrefs.GetInt ("LANGUAGE", 0);
				Config.SETTING.SOUND = AvoEx.EncryptPrefs.GetInt ("SOUND", 1) == 1 ? true : false;
				Config.SETTING.VIBRATE = AvoEx.EncryptPrefs.GetInt ("VIBRATE", 1) == 1 ? true : false;
				Config.SETTING.CHAT = AvoEx.EncryptPrefs.GetInt ("CHAT", 1) == 1 ? true : false;
				Config.SETTING.NOTIFICATION = AvoEx.EncryptPrefs.GetInt ("NOTIFICATION", 1) == 1 ? true : false;
				Config.SETTING.TUTORIAL = AvoEx.EncryptPrefs.GetInt ("TUTORIAL", 1) == 1 ? true : false;
				Config.SETTING.NOTICE_TIME = AvoEx.EncryptPrefs.GetString ("NOTICE", "0/0/0");

				// Must follow the reads above so the volume reflects the loaded sound flag.
				GameObject.Find ("SoundsManager").GetComponent<SoundsManager> ().SetVolume (Config.SETTING.SOUND);
		}

		public void OnClickTapToPlay ()
		{
				PumpJackManager.OpenLoading ();
			
				// On a false result nothing further runs here.
				PumpJackManager.doLogin (delegate(bool obj) {

						if (obj) {
								PumpJackManager.doAfterLoginProc (true);
						}
			
				});
		}

		// to call Registration callbacks
		void OnRegisteredForPushNotifications (string token)
		{
		}

		void OnFailedToRegisteredForPushNotifications (string error)
		{
		}

		void OnPushNotificationsReceived (string payload)
		{

		}
}
