// Stand-in for the TalkingData game analytics SDK: every call is logged (Debug.Log), nothing is sent.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AccountType { }

public static class TalkingDataGA
{
    public static void OnStart(string appID, string channelId) { Log("OnStart", appID, channelId); }
    public static void OnEnd() { Log("OnEnd"); }
    public static void OnEvent(string actionId, Dictionary<string, object> parameters) { Log("OnEvent", actionId, parameters); }

    internal static void Log(string call, params object[] args)
    {
        Debug.Log("TalkingData " + call + "(" + string.Join(", ", args.Select(a =>
            a is IDictionary d ? "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + d[k])) + "}" : a)) + ")");
    }
}

public class TDGAAccount
{
    readonly string accountId;
    TDGAAccount(string accountId) { this.accountId = accountId; }

    public static TDGAAccount SetAccount(string accountId) { TalkingDataGA.Log("SetAccount", accountId); return new TDGAAccount(accountId); }
    public void SetLevel(int level) { TalkingDataGA.Log("SetLevel", accountId, level); }
    public void SetGameServer(string gameServer) { TalkingDataGA.Log("SetGameServer", accountId, gameServer); }
    public void SetAccountName(string accountName) { TalkingDataGA.Log("SetAccountName", accountId, accountName); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { TalkingDataGA.Log("TDGAItem.OnPurchase", item, itemNumber, priceInVirtualCurrency); }
    public static void OnUse(string item, int itemNumber) { TalkingDataGA.Log("TDGAItem.OnUse", item, itemNumber); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Log("TDGAMission.OnBegin", missionId); }
    public static void OnCompleted(string missionId) { TalkingDataGA.Log("TDGAMission.OnCompleted", missionId); }
    public static void OnFailed(string missionId, string cause) { TalkingDataGA.Log("TDGAMission.OnFailed", missionId, cause); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Log("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }
    public static void OnChargeSuccess(string orderId) { TalkingDataGA.Log("TDGAVirtualCurrency.OnChargeSuccess", orderId); }
    public static void OnReward(double currencyAmount, string reason) { TalkingDataGA.Log("TDGAVirtualCurrency.OnReward", currencyAmount, reason); }
}
