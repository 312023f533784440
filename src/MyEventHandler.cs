using System;
using System.Collections.Generic;
using UnityEngine;
using AndroidPlugin;

public class MyEventHandler : AndroidPlugin.EventHandler {

	public override void Mmusia_AppOfTheDayReady(string key)
	{
		GameObject o = GameObject.Find("NGUIButtonAppOfTheDayIOS");
		if (o != null) {
			o.GetComponent<AppOfTheDay> ().AppOfTheDayReady(key);
		}
	}

    public override void GameServices_onSignInFailed()
    {
        try {
            if(ManagerMenu.Instance != null) {
                ManagerMenu.Instance.playGameDisconnectNoTrack();
            }
            MenuHome.CurrentQuest = null;
        }
        catch(Exception e) {
            Debug.LogException(e);
        }
    }

    public override void GameServices_onSignInSucceeded()
    {
        try {
            GameServices.Quests.load(GameServices.Quests.Select.SELECT_ALL_QUESTS);

            if (Application.loadedLevelName.Equals("SceneMenu")) {
                ManagerMenu.Instance.playGamesConnect();
            }
            else if (Application.loadedLevelName.Equals("ScenePlay"))
            {
				ManagerUI.Instance.playGamesConnect();
            }

            GameServices.Snapshots.open("SNAPSHOT");
        }
        catch(Exception e) {
            Debug.LogError(e.ToString());
        }
    }

    
    public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
    {
    }

    public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
    {
        Debug.Log("STATE LOADED " );

        ManagerVars.Instance.mergeDataAndroidCloud(data );

    }

	public override void Adskit_onInterstitialAdLoaded(int i)
	{
	}

	public override void Adskit_onInterstitialAdClosed(int param)
	{
	}

    public override void GameServices_onSnapshotLoaded(byte[] data)
    {
        Debug.Log("SNAPSHOT LOADED " );

        ManagerVars.Instance.mergeDataAndroidCloud(data );
    }


    public override void GameServices_onQuestsLoaded(int statusCode, List<GameServices.Quests.Quest> data)
    {
        try {
            GameServices.Quests.Quest firstQuest = null;
            long firstTimeStamp = 0;
            

            Debug.Log("QUEST : " + data.Count + "quests loaded");

            for (int i=0; i<data.Count; i++) {
                GameServices.Quests.Quest q = data[i];

                LogQuest(q);

                if (q.state == GameServices.Quests.Quest.State.STATE_ACCEPTED) {

                    if (q.endTimeStamp < firstTimeStamp || firstTimeStamp == 0) {
                        Debug.Log("FIRST !!");

                        firstTimeStamp = q.endTimeStamp;
                        firstQuest = q;
                    }
                }

            }

            if (firstQuest != null) {
                Debug.Log("HAS FIRST QUEST !!");
                Debug.Log("QUEST END TIMESTAMP " + firstQuest.endTimeStamp);

                MenuHome.CurrentQuest = firstQuest;
            }
            else {
                Debug.Log("HAS NO FIRST QUEST !!");

                for (int i=0; i<data.Count; i++) {
                    GameServices.Quests.Quest q = data[i];

                    LogQuest(q);

                    if (q.state == GameServices.Quests.Quest.State.STATE_UPCOMING) {

                        if (q.endTimeStamp < firstTimeStamp || firstTimeStamp == 0) {
                            Debug.Log("NEW QUEST !!");

                            firstTimeStamp = q.endTimeStamp;
                            firstQuest = q;
                        }
                    }

                }

                if (firstQuest != null) {
                    MenuHome.CurrentQuest = firstQuest;

                    if (!ManagerVars.Instance.newQuestShown) {
                        ManagerVars.Instance.newQuestShown = true;
                        FishScroll.Popup("New quests available", SoundType.SoundWall, true);
                    }
                }
                else {
                    Debug.Log("HAS NO NEW QUEST !!");
                }
            }
        }
        catch (Exception e) {
            Debug.LogException(e);
        }
    }

    public override void GameServices_onQuestCompleted(GameServices.Quests.Quest quest)
    {
        try {
            LogQuest(quest);

            if (quest.state == GameServices.Quests.Quest.State.STATE_COMPLETED &&
                quest.currentMilestone.state == GameServices.Quests.Milestone.State.STATE_COMPLETED_NOT_CLAIMED) {
                ClaimCompletedQuest(quest);
            }

            MenuHome.CurrentQuest = quest;
        }
        catch (Exception e) {
            Debug.LogException(e);
        }
    }

    public override void GameServices_onQuestsClicked(GameServices.Quests.Quest quest)
    {
        try {
            LogQuest(quest);

            if (quest.state == GameServices.Quests.Quest.State.STATE_COMPLETED) {

                if (quest.currentMilestone.state == GameServices.Quests.Milestone.State.STATE_COMPLETED_NOT_CLAIMED) {
                    ClaimCompletedQuest(quest);
                }

                MenuHome.CurrentQuest = quest;
            }
            else if (quest.state == GameServices.Quests.Quest.State.STATE_ACCEPTED) {
                #if !UNITY_IPHONE
                FishScroll.Popup("Quest [fef507]'" + quest.name + "'[-] accepted");                
				#endif
                PlayerPrefs.SetInt(quest.id, 1);

                MenuHome.CurrentQuest = quest;
            }
        }
        catch (Exception e) {
            Debug.LogException(e);
        }
    }

    private static void ClaimCompletedQuest(GameServices.Quests.Quest quest)
    {
        GameServices.Quests.claim(quest.id, quest.currentMilestone.milestoneId);

        string str = System.Text.Encoding.UTF8.GetString(quest.currentMilestone.reward);
        int coins = Convert.ToInt32(str);

        ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() + coins);
        if (Application.loadedLevelName.Equals("ScenePlay")) {
            ManagerUI.Instance.setCoins(ManagerVars.Instance.getCoins());
        }
		#if !UNITY_IPHONE
        FishScroll.Popup("You have earned\n[fef507]" + coins + " coins[-]", SoundType.SoundBonus, true);
        FishScroll.Popup("Quest [fef507]'" + quest.name + "'[-] completed", SoundType.SoundShopTrue, true);
		#endif
    }

    private static void LogQuest(GameServices.Quests.Quest q)
    {
        Debug.Log("-- QUEST --");
        Debug.Log("   name \t\t\t\t " + q.name + "\n");
        Debug.Log("   state \t\t\t " + q.state + "\n");
        Debug.Log("   id \t\t\t\t " + q.id + "\n");
        Debug.Log("   description \t\t " + q.description + "\n");
        Debug.Log("   acceptedTimeStamp  " + q.acceptedTimeStamp + "\n");
        Debug.Log("   startTimeStamp  \t " + q.startTimeStamp + "\n");
        Debug.Log("   endTimeStamp\t\t " + q.endTimeStamp + "\n");
        Debug.Log("   isEndingSoon \t\t " + q.isEndingSoon + "\n");
        Debug.Log("   type \t\t\t \t " + q.type + "\n");
        GameServices.Quests.Milestone m = q.currentMilestone;
        Debug.Log("-- QUEST::MILSTONE --");
        Debug.Log("   state \t\t \t " + m.state + "\n");
        Debug.Log("   eventId \t\t\t " + m.eventId + "\n");
        Debug.Log("   milestoneId \t\t " + m.milestoneId + "\n");
        Debug.Log("   currentProgress \t " + m.currentProgress + "\n");
        Debug.Log("   targetProgress  \t " + m.targetProgress + "\n");
    }

    public override void GameServices_onRequestReceived(GameServices.Requests.GameRequest request)
    {
        if (!request.mine)
        {
            PluginScript.Instance.track("gpgs/gift/received");
            FishScroll.Popup("You received a gift from a friend !");
            ManagerMenu.Instance.showButtonGift();
        }
    }

    public override void GameServices_onRequestUpdated(List<GameServices.Requests.GameRequest> requests)
    {
        foreach (GameServices.Requests.GameRequest r in requests)
        {
            string data = System.Text.Encoding.Default.GetString(r.data);
            if (data.Equals("money"))
            {
                PluginScript.Instance.track("gpgs/gift/claimed");
                FishScroll.Popup("You received 10 coins from a friend !");
                ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() + 10);
            }
        } 

    }

    public override void GameServices_onRequestSent(int result)
    {
        ManagerVars.Instance.setLastRequestTime();

    }

}
