/*
 * Declares token access: the email directly or through a status callback, an access token, an ID
 * token for a server client id through a callback, and a rationale text.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface TokenClient
    {
        string GetEmail();
        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
