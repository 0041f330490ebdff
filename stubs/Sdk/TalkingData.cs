// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAItem, AccountType): logs each call and sends nothing.
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public enum AccountType
{
    ANONYMOUS,
}

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        UnityEngine.Debug.Log("TalkingDataGA.OnStart " + appId + " " + channelId);
    }

    /// <summary>A stable id of this machine: a hash of its name.</summary>
    public static string GetDeviceId()
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName));
        // Only the first 16 of the 32 SHA-256 bytes are used, giving 32 lowercase hex characters,
        // not the SDK's own device id.
        return System.Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string values = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        UnityEngine.Debug.Log("TalkingDataGA.OnEvent " + actionId + " {" + values + "}");
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        UnityEngine.Debug.Log("TDGAAccount.SetAccount " + accountId);
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type)
    {
        UnityEngine.Debug.Log("TDGAAccount.SetAccountType " + type);
    }

    public void SetLevel(int level)
    {
        UnityEngine.Debug.Log("TDGAAccount.SetLevel " + level);
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        UnityEngine.Debug.Log("TDGAMission.OnBegin " + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        UnityEngine.Debug.Log("TDGAMission.OnCompleted " + missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        UnityEngine.Debug.Log("TDGAMission.OnFailed " + missionId + " " + cause);
    }
}

public static class TDGAItem
{
    public static void OnUse(string item, int itemNumber)
    {
        UnityEngine.Debug.Log("TDGAItem.OnUse " + item + " " + itemNumber);
    }
}
