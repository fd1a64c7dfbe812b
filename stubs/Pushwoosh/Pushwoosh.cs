// Stand-in for the Pushwoosh push service; nothing is sent or received. RegisterForPushNotifications
// makes a random push token and raises OnRegisteredForPushNotifications on the engine's main thread;
// UnregisterForPushNotifications clears the token; SetBadgeNumber does nothing.
using System;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Instance is one shared object; the token is stored before the posted event runs, so a handler
/// reading PushToken sees the new token unless UnregisterForPushNotifications ran in between.
/// </summary>
public class Pushwoosh
{
    public delegate void RegistrationSuccessHandler(string token);

    public delegate void RegistrationErrorHandler(string error);

    public delegate void NotificationHandler(string payload);

    static readonly Pushwoosh instance = new Pushwoosh();

    string pushToken;

    public static string ApplicationCode { get; set; }

    public static string GcmProjectNumber { get; set; }

    public static Pushwoosh Instance
    {
        get { return instance; }
    }

    public event RegistrationSuccessHandler OnRegisteredForPushNotifications;
#pragma warning disable 67 // raised only by a real push service
    public event RegistrationErrorHandler OnFailedToRegisteredForPushNotifications;
    public event NotificationHandler OnPushNotificationsReceived;
#pragma warning restore 67

    public virtual string PushToken
    {
        get { return pushToken; }
    }

    public virtual void RegisterForPushNotifications()
    {
        string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        pushToken = token;
        Engine.Post(() =>
        {
            if (OnRegisteredForPushNotifications != null)
            {
                OnRegisteredForPushNotifications(token);
            }
        });
    }

    public virtual void UnregisterForPushNotifications()
    {
        pushToken = null;
    }

    public virtual void SetBadgeNumber(int number)
    {
    }
}
