// Stand-in for the Tapjoy offer-wall plug-in. Nobody completes an offer here, so the balance stays
// 0 unless a test credits it (TapjoyPlugin.pointsForTest). Its answers come on later frames, sent to
// every active object that has the handler.
using UnityEngine;

public static class TapjoyPlugin
{
    public static int pointsForTest;

    public static void ShowOffers()
    {
        Engine.Later(() => Engine.Broadcast("OnApplicationPause", true));
        Engine.Later(() => Engine.Broadcast("TapjoyViewClosedEvent", null));
        Engine.Later(() => Engine.Broadcast("OnApplicationPause", false));
    }

    public static void GetTapPoints()
    {
        Engine.Later(() => Engine.Broadcast("TapPointsReceived", pointsForTest));
    }

    public static void SpendTapPoints(int points)
    {
        Engine.Later(() =>
        {
            if (pointsForTest >= points)
            {
                pointsForTest -= points;
                Engine.Broadcast("TapPointsSpent", pointsForTest);
            }
            else Engine.Broadcast("SpendTapPointsFailed", null);
        });
    }
}
