/*
 * Connects to Google Play Games, submits the saved best score to a leaderboard, and opens the
 * leaderboard UI. Init starts a short coroutine that reads a saved opt-out flag, hooks connection
 * and leaderboard events, and connects unless the player has opted out. A successful connection
 * loads the leaderboards, and the load handler caches the one that matches the test or release ID
 * for SubmitScore. A disconnect saves the opt-out flag, so later sessions skip the automatic
 * connection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace QuadaNex
{
        public class SocialController : MonoSingleton<SocialController>
        {
                private bool mAuthenticating = false;

                private bool _disableGoogleplay = false;
                private GPLeaderBoard leaderboard = null;

                public override void Init()
                {
                        base.Init();

                        StartCoroutine(GPAuthenticate());
                }

                public IEnumerator GPAuthenticate()
                {
                        // Waits 0.02 s before touching Google Play, so none of this runs inside
                        // Init itself.
                        yield return new WaitForSeconds(0.02f);

                        _disableGoogleplay = SavingData.GetData("DisableGooglePlay", 0) == 1;

                        leaderboard = null;

                        // Events are hooked before the opt-out check, so connection and
                        // leaderboard events still arrive while opted out; OnLeaderBoardsLoaded
                        // checks the flag itself. Each run of this coroutine adds another set of
                        // subscriptions.
                        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
                        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
                        GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
                        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;

                        Debug.Log("GooglePlayConnection '"+GooglePlayConnection.State+"'");

                        if(_disableGoogleplay)
                                yield break;

                        // When already connected, no connect call is made and the best score is
                        // submitted at once. Otherwise OnPlayerConnected waits for the connection.
                        if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
                        {
                                OnPlayerConnected();
                        }
                        else
                        {
                                GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
                                GooglePlayConnection.Instance.Connect();
                        }
                }

                void OnDestroy()
                {
                        // Removes every handler that GPAuthenticate or ShowLeaderboard may have
                        // added.
                        if(!GooglePlayConnection.IsDestroyed)
                        {
                                GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
                                GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
                                GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
                                GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
                                GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
                        }
                }

                public bool Authenticated
                {
                        get
                        {
                                return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;
                        }
                }

                /// <summary>
                /// A static method that reaches the score through the singleton. Only a best score
                /// above 0 is submitted.
                /// </summary>
                static void ProcessAuthentication(bool success)
                {
                        Debug.Log("ProcessAuthentication");

                        if(success)
                        {
                                if(SavingData.GetData("BestScore") > 0)
                                        SocialController.Instance.SubmitScore(SavingData.GetData("BestScore"));
                        }
                }

                public void ShowLeaderboard()
                {
                        Debug.Log("[ShowLeaderboard] " + Authenticated);

                        // When not connected, this starts a connection instead of showing the UI.
                        // The connection then submits the best score but does not open the
                        // leaderboard, so the player has to ask again. It connects even when the
                        // opt-out flag is set.
                        if(Authenticated)
                        {
                                GooglePlayManager.Instance.ShowLeaderBoardsUI();
                        }
                        else
                        {
                                GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
                                GooglePlayConnection.Instance.Connect();
                        }
                }

                public void SubmitScore(long score)
                {
                        Debug.Log("[SubmitScore] Authenticated = '" + Authenticated+"'");

                        if(Authenticated)
                        {
                                // The test-build flag picks the leaderboard ID. The first non-null
                                // lookup is cached and reused after that.
                                string leaderboardId = GameController.Instance._testBuild ? URLS.Instance.GOOPLEPLAY_LEADERBOARD_TEST : URLS.Instance.GOOPLEPLAY_LEADERBOARD;
                                if(leaderboard == null)
                                        leaderboard = GooglePlayManager.Instance.GetLeaderBoard(leaderboardId);

                                // Before the leaderboards have loaded the score goes by its ID.
                                GooglePlayManager.Instance.SubmitScoreById(leaderboard != null ? leaderboard.Id : leaderboardId, score, string.Empty);
                        }
                        else
                        {
                                Debug.LogWarning("[SubmitScore] Not reporting score, auth = " + Authenticated);
                        }
                }

                private void OnPlayerDisconnected()
                {
                        // Saving 1 stops the automatic connection on later launches; nothing in
                        // this class sets it back to 0.
                        SavingData.SetData("DisableGooglePlay", 1);
                        _disableGoogleplay = true;
                }


                private void OnPlayerConnected()
                {
                        // The handler removes its own subscription first, so a later connection
                        // does not resubmit through it unless ShowLeaderboard hooks it again.
                        GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
                        
                        // A saved best score of 0 or less skips submission.
                        if(SavingData.GetData("BestScore") > 0)
                                SocialController.Instance.SubmitScore(SavingData.GetData("BestScore"));
                }

                private void ActionConnectionResultReceived(GooglePlayConnectionResult result) 
                {
                        // Leaderboards load only after a successful connection result. A failure
                        // leaves the cached leaderboard null, so SubmitScore falls back to the raw
                        // ID.
                        if(result.IsSuccess) 
                        {
                                GooglePlayManager.Instance.LoadLeaderBoards ();
                        } 
                        else 
                        {
                                
                        }
                }


                private void OnLeaderBoardsLoaded(GooglePlayResult result) 
                {
                        // While opted out, the loaded list is ignored and the cache stays null.
                        if(_disableGoogleplay)
                                return;

                        Debug.Log("[OnLeaderBoardsLoaded] " + result.Message);

                        if(result.IsSucceeded) 
                        {
                                GPLeaderBoard temp = GooglePlayManager.Instance.GetLeaderBoard(GameController.Instance._testBuild ? URLS.Instance.GOOPLEPLAY_LEADERBOARD_TEST : URLS.Instance.GOOPLEPLAY_LEADERBOARD);

                                // A successful load that lacks the configured ID only logs, and
                                // leaves the cache as it was.
                                if(temp == null)
                                {
                                        Debug.Log("[OnLeaderBoardsLoaded] Leader boards loaded" + (GameController.Instance._testBuild ? URLS.Instance.GOOPLEPLAY_LEADERBOARD_TEST : URLS.Instance.GOOPLEPLAY_LEADERBOARD) + " not found in leader boards list");
                                        return;
                                }

                                leaderboard = GooglePlayManager.Instance.GetLeaderBoard(GameController.Instance._testBuild ? URLS.Instance.GOOPLEPLAY_LEADERBOARD_TEST : URLS.Instance.GOOPLEPLAY_LEADERBOARD);
                        } 
                        else 
                        {
                        }
                }

                private void OnScoreSubmited(GP_LeaderboardResult result) 
                {
                }
        }
}
