// Stand-in for the Supersonic offerwall SDK (Supersonic, SupersonicIAgent, SupersonicEvents,
// SupersonicError): the agent keeps the offerwall's state and raises the SDK's static events. No
// offer is completed here, so no credits are ever earned.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Imitates the Supersonic offerwall: the single OfferwallAgent behind Supersonic.Agent raises the
/// SupersonicEvents from inside each agent call, where the SDK raises them later from its native
/// callbacks, so every handler here runs before the call that caused it returns.
/// </summary>
public class SupersonicError
{
    private readonly int code;
    private readonly string description;

    public SupersonicError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString()
    {
        return code + ": " + description;
    }
}

public static class SupersonicEvents
{
    public static event Action onOfferwallInitSuccessEvent;
    public static event Action<SupersonicError> onOfferwallInitFailEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action<SupersonicError> onOfferwallShowFailEvent;
    public static event Action onOfferwallClosedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action<SupersonicError> onGetOfferwallCreditsFailEvent;

    internal static void OfferwallInitSuccess()
    {
        if (onOfferwallInitSuccessEvent != null) onOfferwallInitSuccessEvent();
    }

    internal static void OfferwallInitFail(SupersonicError error)
    {
        if (onOfferwallInitFailEvent != null) onOfferwallInitFailEvent(error);
    }

    internal static void OfferwallOpened()
    {
        if (onOfferwallOpenedEvent != null) onOfferwallOpenedEvent();
    }

    internal static void OfferwallShowFail(SupersonicError error)
    {
        if (onOfferwallShowFailEvent != null) onOfferwallShowFailEvent(error);
    }

    internal static void OfferwallClosed()
    {
        if (onOfferwallClosedEvent != null) onOfferwallClosedEvent();
    }

    internal static void OfferwallAdCredited(Dictionary<string, object> credits)
    {
        if (onOfferwallAdCreditedEvent != null) onOfferwallAdCreditedEvent(credits);
    }

    internal static void GetOfferwallCreditsFail(SupersonicError error)
    {
        if (onGetOfferwallCreditsFailEvent != null) onGetOfferwallCreditsFailEvent(error);
    }
}

public interface SupersonicIAgent
{
    void start();
    void initOfferwall(string appKey, string userId);
    void showOfferwall();
    void getOfferwallCredits();
}

public static class Supersonic
{
    private static readonly SupersonicIAgent agent = new OfferwallAgent();

    public static SupersonicIAgent Agent
    {
        get { return agent; }
    }

    private class OfferwallAgent : SupersonicIAgent
    {
        private bool started;
        private string userId;
        private int totalCredits;
        private bool reportingCredits;

        public void start()
        {
            started = true;
            Debug.Log("Supersonic: agent started");
        }

        public void initOfferwall(string appKey, string userId)
        {
            if (!started || string.IsNullOrEmpty(appKey) || string.IsNullOrEmpty(userId))
            {
                SupersonicError error = new SupersonicError(501, started ? "Missing app key or user id" : "Agent not started");
                Debug.Log("Supersonic: offerwall init failed, " + error);
                SupersonicEvents.OfferwallInitFail(error);
                return;
            }

            this.userId = userId;
            Debug.Log("Supersonic: offerwall ready for user " + userId);
            SupersonicEvents.OfferwallInitSuccess();
        }

        public void showOfferwall()
        {
            if (userId == null)
            {
                SupersonicError error = new SupersonicError(509, "Offerwall not initialized");
                Debug.Log("Supersonic: offerwall show failed, " + error);
                SupersonicEvents.OfferwallShowFail(error);
                return;
            }

            // The offerwall opens and closes at once, with nothing shown and no user action in
            // between, unlike the SDK, which raises the closed event only when the user leaves the
            // offerwall.
            Debug.Log("Supersonic: offerwall opened");
            SupersonicEvents.OfferwallOpened();
            Debug.Log("Supersonic: offerwall closed");
            SupersonicEvents.OfferwallClosed();
        }

        public void getOfferwallCredits()
        {
            if (userId == null)
            {
                SupersonicError error = new SupersonicError(509, "Offerwall not initialized");
                Debug.Log("Supersonic: credits request failed, " + error);
                SupersonicEvents.GetOfferwallCreditsFail(error);
                return;
            }

            // The SDK answers later; a handler that asks again while this answer is being handed
            // out gets this same answer rather than a nested one.
            if (reportingCredits)
            {
                return;
            }

            reportingCredits = true;
            try
            {
                int credits = 0;
                totalCredits += credits;
                Debug.Log("Supersonic: " + credits + " credits earned, " + totalCredits + " in total");
                SupersonicEvents.OfferwallAdCredited(new Dictionary<string, object>
                {
                    { "credits", credits },
                    { "totalCredits", totalCredits }
                });
            }
            finally
            {
                reportingCredits = false;
            }
        }
    }
}
