/*
 * Wraps platform ad, leaderboard, share and purchase calls and reports each outcome to the caller
 * through an Action<bool>. Network-dependent calls report false at once when Internet.Status() is
 * NONE. Otherwise the loading screen is shown, the platform call runs inside its show callback,
 * and the result is delivered inside the hide callback, so the caller hears back after the loading
 * screen closes. Promotion and leaderboards race the platform callback against a DOTween timer,
 * using a local timedOut flag and a tagged sequence, so at most one of the two delivers a result.
 */
using System;
using Telretor;
using Telretor.Application.Managers;
using Telretor.Platform;
using Telretor.Application;
using UnityEngine;
using DG.Tweening;

public static class ServicesManager
{
    public static void Initialize()
    {
        Subscribe();
    }

    private static void Subscribe()
    {

    }
    private static void Unsubscribe()
    {
    }

    public static void ShowPromotion(Action<bool> action)
    {
        // This is a five-second limit: if no ad event arrives in that time, the loading screen
        // closes with false and the interstitial is hidden.
        Func<float> GetDelayTime = () => { return 5f; };
        switch (Internet.Status())
        {
            case Internet.Type.NONE:
                action.Invoke(false);
                break;
            case Internet.Type.MOBILE:
            case Internet.Type.WIFI:
                EventsManager.OnShowLoading(() =>
                {
                    bool timedOut = false;
                    Ad.Fetch(Ad.Type.Interstitial);
                    Ad.Show(Ad.Type.Interstitial, type => 
                    {
                        // Any ad event cancels the timeout; events other than Closed and Error
                        // leave the loading screen up, and events after the timeout are ignored.
                        if (timedOut)
                            return;
                        DOTween.Kill("services.promotion");

                        switch (type)
                        {
                            case Ad.EventType.Closed:
                                // Both a closed ad and an ad error report true to the caller.
                                EventsManager.OnHideLoading(() => action.Invoke(true));
                                break;
                            case Ad.EventType.Error:
                                EventsManager.OnHideLoading(() => action.Invoke(true));
                                break;
                        }
                    });

                    DOTween.Sequence().AppendInterval(GetDelayTime()).AppendCallback(() =>
                    {
                        timedOut = true;
                        EventsManager.OnHideLoading(() =>
                        {
                            action.Invoke(false);

                            Ad.Hide(Ad.Type.Interstitial);
                        });
                    }).SetId("services.promotion");
                });
                break;
        }
    }
    public static void ShowIncentivized(Action<bool> action)
    {
        // Unlike the other methods, this one shows no loading screen itself but hides it on every
        // ad event. Skipped reports true and Error reports false. Any other event hides the
        // loading screen without calling action.
        Ad.Show(Ad.Type.Rewarded, state =>
        {
            EventsManager.OnHideLoading(() => 
            {
                switch (state)
                {
                    case Ad.EventType.Skipped:
                        action.Invoke(true);
                        break;
                    case Ad.EventType.Error:
                        action.Invoke(false);
                        break;
                }
            });
        }, ApplicationManager.ToogleGame);
    }
    public static void ShowLeaderboards(Action<bool> action)
    {
        // This is a fifteen-second limit on waiting for the leaderboard callback; when the
        // callback arrives in time, its own flag b is passed on.
        Func<float> GetDelayTime = () => { return 15f; };
        switch (Internet.Status())
        {
            case Internet.Type.NONE:
                action.Invoke(false);
                break;
            case Internet.Type.MOBILE:
            case Internet.Type.WIFI:
                // When Services.State() is true, the leaderboards open with no loading screen or
                // timeout, and true is reported straight away without waiting for any result.
                if (!Services.State())
                {
                    EventsManager.OnShowLoading(() =>
                    {
                        bool timedOut = false;
                        Services.ShowLeaderboards(b =>
                        {
                            if (timedOut)
                                return;
                            DOTween.Kill("services.leaderboards");
                            EventsManager.OnHideLoading(() => action.Invoke(b));
                        });

                        // Nothing cancels this timer except the leaderboard callback; a callback
                        // after it is ignored.
                        DOTween.Sequence().AppendInterval(GetDelayTime()).AppendCallback(() =>
                        {
                            timedOut = true;
                            EventsManager.OnHideLoading(() => action.Invoke(false));
                        }).SetId("services.leaderboards");
                    });
                }
                else
                {
                    Services.ShowLeaderboards();
                    action.Invoke(true);
                }
                break;
        }
    }

    public static void MakeShare(Action<bool> action)
    {
        // The share starts a fixed two seconds after the screenshot save is requested; no callback
        // from the save is awaited.
        Func<float> GetDelayTime = () => { return 2f; };
        switch (Internet.Status())
        {
            case Internet.Type.NONE:
                action.Invoke(false);
                break;
            case Internet.Type.MOBILE:
            case Internet.Type.WIFI:
                EventsManager.OnShowLoading(() =>
                {
                    Media.SaveScreenshot();

                    DOTween.Sequence().AppendInterval(GetDelayTime()).AppendCallback(() =>
                    {
                        // The level count is lastAvailable - 1, so lastAvailable 12 gives
                        // "completed 11 levels". Only Cancel reports false; every other share
                        // state reports true.
                        Share.Picture(String.Format("OMG! I've completed {0} levels in #PenRun! Try to beat my result!\n{1}", LevelsManager.lastAvailable - 1, Settings.GetInstance().GetStoreLink()), (state, service) =>
                        {
                            EventsManager.OnHideLoading(() =>
                            {
                                switch (state)
                                {
                                    case Share.State.Cancel:
                                        action.Invoke(false);
                                        break;
                                    default:
                                        action.Invoke(true);
                                        break;
                                }
                            });
                        });
                    });
                });
                break;
        }
    }
    /// <summary>
    /// index is passed unchanged to Purchases.Purchase; only Success reports true, and any other
    /// state reports false after the loading screen hides.
    /// </summary>
    public static void Purchase(String index, Action<bool> action)
    {
        EventsManager.OnShowLoading(() =>
        {
            Purchases.Purchase(index, state =>
            {
                EventsManager.OnHideLoading(() =>
                {
                    switch (state)
                    {
                        case Purchases.State.Success:
                            action.Invoke(true);
                            break;
                        default:
                            action.Invoke(false);
                            break;
                    }
                });
            });
        });
    }
    /// <summary>
    /// This follows the same flow as Purchase; any restore state other than Success reports false.
    /// </summary>
    public static void Restore(Action<bool> action)
    {
        EventsManager.OnShowLoading(() =>
        {
            Purchases.Restore(state =>
            {
                EventsManager.OnHideLoading(() =>
                {
                    switch (state)
                    {
                        case Purchases.State.Success:
                            action.Invoke(true);
                            break;
                        default:
                            action.Invoke(false);
                            break;
                    }
                });
            });
        });
    }
}
