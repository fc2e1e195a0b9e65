// Stands in for the TalkingData game analytics SDK: nothing is sent anywhere; each call is recorded
// as one line in TalkingDataGA.sent (e.g. "OnChargeRequest order1 iap1 6 CNY 60 alipay").
using System.Collections.Generic;
using System.Globalization;

public static class TalkingDataGA
{
    public static List<string> sent = new List<string>();

    internal static void Send(params object[] parts)
    {
        string[] s = new string[parts.Length];
        for (int i = 0; i < parts.Length; i++) s[i] = System.Convert.ToString(parts[i], CultureInfo.InvariantCulture);
        lock (sent) sent.Add(string.Join(" ", s));
    }

    public static void OnStart(string appId, string channelId) { Send("OnStart", appId, channelId); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        List<object> parts = new List<object> { "OnEvent", actionId };
        foreach (KeyValuePair<string, object> kv in parameters) parts.Add(kv.Key + "=" + kv.Value);
        Send(parts.ToArray());
    }
}

public enum AccountType { ANONYMOUS, REGISTERED }

public class TDGAAccount
{
    string accountId;

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Send("SetAccount", accountId);
        return new TDGAAccount { accountId = accountId };
    }

    public void SetAccountType(AccountType type) { TalkingDataGA.Send("SetAccountType", accountId, type); }

    public void SetLevel(int level) { TalkingDataGA.Send("SetLevel", accountId, level); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Send("OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId) { TalkingDataGA.Send("OnChargeSuccess", orderId); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { TalkingDataGA.Send("OnPurchase", item, itemNumber, priceInVirtualCurrency); }

    public static void OnUse(string item, int itemNumber) { TalkingDataGA.Send("OnUse", item, itemNumber); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Send("OnBegin", missionId); }

    public static void OnCompleted(string missionId) { TalkingDataGA.Send("OnCompleted", missionId); }

    public static void OnFailed(string missionId, string cause) { TalkingDataGA.Send("OnFailed", missionId, cause); }
}
