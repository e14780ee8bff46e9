/*
 * Tracks the current score, the best score and the currency, loading and saving the last two
 * through Storage. It reacts to EventsManager: Reset and Menu reload the values and zero the
 * score, while Lose and Finish persist the best score and currency. Score and currency changes
 * raise ScoreAdd or CurrencyChange.
 */
using Telretor.Application.Entities;
using System;
using UnityEngine;

namespace Telretor
{
    using Application;
    using Application.Entities;
    namespace Application
    {
        namespace Managers
        {
            public static class CounterManager
            {
                /// <summary>
                /// A mutable struct held in a static field, so writes such as values.score.current
                /// += value change the stored value in place; turning it into a property would
                /// break these writes.
                /// </summary>
                public static Values values;

                public static void Initialize()
                {
                    Subscribe();
                }

                public static void Subscribe()
                {
                    EventsManager.Reset += OnReset;
                    EventsManager.Menu += OnMenu;
                    EventsManager.Finish += OnFinish;
                    EventsManager.Lose += OnLose;
                }

                public static void Unsubscribe()
                {

                }

                private static void OnMenu()
                {
                    OnReset();
                }

                private static void OnLose()
                {
                    OnSave();
                }

                private static void OnFinish()
                {
                    OnSave();
                }

                private static void OnReset()
                {
                    Reset();
                }

                private static void OnSave()
                {
                    Save();
                }

                private static void Reset()
                {
                    values.score.update = false;
                    values.score.current = 0;
                    // The best score and currency are reloaded from storage, defaulting to 0 when
                    // nothing is stored, and the in-memory values are discarded.
                    values.score.best = Storage.GetInt("values.score.best", 0);
                    values.currency = Storage.GetInt("values.currency", 0);

                    EventsManager.OnCurrencyChange();
                }

                public static void Save()
                {
                    Storage.SetInt("values.score.best", values.score.best);
                    Storage.SetInt("values.currency", values.currency);
                    Storage.Save();
                }

                public static void AddScore(int value = 1)
                {
                    values.score.current += value;

                    // The update flag flips once per run, the first time current passes best, and
                    // Reset clears it. For example, with best 10 and current 10, AddScore(1) makes
                    // current 11, which is above 10, so update becomes true and best becomes 11.
                    if (values.score.update == false && values.score.current > values.score.best)
                    {
                        values.score.update = true;

                        if (values.score.best > 0)
                        {

                        }
                    }

                    values.score.best = Math.Max(values.score.current, values.score.best);

                    EventsManager.OnScoreAdd();
                }

                public static void AddCurrency(int value = 1)
                {
                    values.currency += value;

                    EventsManager.OnCurrencyChange();
                }

                /// <summary>
                /// Unlike AddCurrency, removal saves at once; added currency is written only at the
                /// next Save, which Lose and Finish trigger.
                /// </summary>
                public static void RemoveCurrency(int value = 1)
                {
                    values.currency -= value;

                    EventsManager.OnCurrencyChange();
                    OnSave();
                }

                public struct Score
                {
                    public int current;
                    public int required;

                    public int best;

                    public bool update;
                }

                public struct Values
                {
                    public Score score;

                    public int currency;
                    public int previousPassedLevel;
                }
            }
        }
    }
}
