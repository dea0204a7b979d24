// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): the device's registration token is handed to each new
// TokenReceived listener, and a push opened by the user comes from the host's `push` command through OpenPush.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        public const string StandInToken = "stand-in-registration-token";
        static EventHandler<TokenReceivedEventArgs> tokenReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenReceived += value;
                value?.Invoke(null, new TokenReceivedEventArgs(StandInToken));
            }
            remove { tokenReceived -= value; }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        // The host's `push KEY=VALUE …`: raises MessageReceived with a notification the user opened; returns what it did.
        public static string OpenPush(IDictionary<string, string> data)
        {
            var listeners = MessageReceived;
            if (listeners == null) return "nothing listens for push notifications";
            var message = new FirebaseMessage(new Dictionary<string, string>(data ?? new Dictionary<string, string>()), true);
            listeners(null, new MessageReceivedEventArgs(message));
            return "push opened:" + (message.Data.Count == 0 ? " (no data)" : string.Concat(message.Data.Select(kv => " " + kv.Key + "=" + kv.Value)));
        }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; }
    }

    public sealed class FirebaseMessage
    {
        public FirebaseMessage(IDictionary<string, string> data, bool notificationOpened)
        {
            Data = data;
            NotificationOpened = notificationOpened;
        }
        public IDictionary<string, string> Data { get; }
        public bool NotificationOpened { get; }
    }
}
