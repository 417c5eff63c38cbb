/*
 * Shows queued messages one at a time in a panel that drops in from above its resting spot and
 * rises out again. DisplayEvent only enqueues; Update dequeues when nothing is showing, sets icons
 * and the reward label by event type, and starts an iTween move. The completion callbacks chain
 * MoveInFinished to MoveOutFinished, which clears isMessageDisplaying so the next entry can be
 * shown. Update also watches for the joystick connecting or disconnecting and queues an info
 * message for each change.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class EventDisplayer : MonoBehaviour 
{
	GameObject panel;
	GameObject imgOk;
	GameObject imgInfo;
	UILabel label;
	GameObject rewardLabelObj;
	UILabel rewardLabel;
	GameObject imgCoin;
	GameObject imgGem;

	bool isMessageDisplaying	=	false;
	Vector3 outPos;
	Vector3 inPos;

	AudioManager audioManager;
	MissionManager missionManager;
	Queue messageQueue	=	new Queue();

	bool oldIsJoystickConnected = false;

	// Use this for initialization
	void Start () 
	{
		audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
		missionManager = GameObject.Find("Main Manager").GetComponent<MissionManager>();

		panel =  GameObject.Find("panelEventDisplayer");
		imgOk = GameObject.Find("imgEventDisplayerOk");
		imgInfo = GameObject.Find("imgEventDisplayerInfo");
		label = GameObject.Find("lblEventDisplayer").GetComponent<UILabel>();

		rewardLabelObj = GameObject.Find("lblEventDisplayerReward");
		rewardLabel = rewardLabelObj.GetComponent<UILabel>();

		imgCoin = GameObject.Find("imgEventDisplayerCoin");
		imgGem = GameObject.Find("imgEventDisplayerGem");

		inPos = panel.transform.localPosition;
		// The hidden position is 200 local units above the resting one; the panel starts there so
		// the first message drops in.
		outPos = new Vector3(inPos.x,inPos.y + 200,inPos.z);
		panel.transform.localPosition = outPos;

		// Seeding with the current state keeps a joystick already connected at start from being
		// announced.
		oldIsJoystickConnected = MainManager.isJoystickConnected;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Check for joystick is just connected or disconnected
		if (oldIsJoystickConnected != MainManager.isJoystickConnected)
		{
			if (MainManager.isJoystickConnected)
			{
				DisplayEvent(LanguageHelper.GetJoystickConnectedText(),EventDisplayType.InfoEvent);
			}
			else
			{
				DisplayEvent(LanguageHelper.GetJoystickDisconnectedText(),EventDisplayType.InfoEvent);
			}

			oldIsJoystickConnected = MainManager.isJoystickConnected;
		}

		// The panel is deactivated only when nothing is showing and nothing is waiting.
		if (!isMessageDisplaying && messageQueue.Count == 0)
		{
			if (  panel.activeSelf)
			{
				panel.SetActive(false);
			}
		}

		if (isMessageDisplaying || messageQueue.Count == 0) 
		{		
			return;
		}

		//Get last added event and start to dequeue it.
		Pair<string,EventDisplayType> pair = (Pair<string,EventDisplayType>) messageQueue.Dequeue();

		// Set before the tween starts and cleared only by MoveOutFinished, so later messages wait
		// their turn.
		isMessageDisplaying = true;
		label.text = pair.First;

		//Set labels, images and do stats changes for reward according to EventDisplayType

		switch(pair.Second)
		{
			case EventDisplayType.MissionEvent:
			imgOk.SetActive(true);
			imgInfo.SetActive(false);				
			rewardLabelObj.SetActive(false);
			imgCoin.SetActive(false);
			imgGem.SetActive(false);
			break;

			case EventDisplayType.InfoEvent:
			imgOk.SetActive(false);
			imgInfo.SetActive(true);				
			rewardLabelObj.SetActive(false);
			imgCoin.SetActive(false);
			imgGem.SetActive(false);
			break;

			case EventDisplayType.DailyEvent:			
			imgOk.SetActive(false);
			imgInfo.SetActive(false);				
			rewardLabelObj.SetActive(true);
			

			// The daily reward is credited and saved when its message is shown: days 1 to 3 give
			// 500 coins per day, 1500 on day 3, and later days give 5 gems per day past 3, 10 on
			// day 5.
			int currDay = missionManager.dailyMission.currentDay;

			if (currDay > 3)
			{
				imgCoin.SetActive(false);
				imgGem.SetActive(true);

				int gemCount = (currDay - 3) * 5;
				Globals.playerStats.totalGems += gemCount;
				Globals.playerStats.lifetimeGems += gemCount;

				rewardLabel.text = gemCount.ToString();
			}
			else
			{
				imgCoin.SetActive(true);
				imgGem.SetActive(false);

				int coinCount = currDay * 500;
				Globals.playerStats.totalCoins  += coinCount;
				Globals.playerStats.lifetimeCoins += coinCount;

				rewardLabel.text = coinCount.ToString();
			}
			
			SaveManager.SavePlayerStats();
			break;
			default:									
			imgOk.SetActive(false);
			imgInfo.SetActive(false);				
			rewardLabelObj.SetActive(false);
			imgCoin.SetActive(false);
			imgGem.SetActive(false);
			break;
		}

		audioManager.Swoosh2Play();
		panel.SetActive(true);

		// iTween calls MoveInFinished by name on completion; at a time scale of 0.9 or less the
		// tween ignores time scale so the panel still moves when the game is slowed or paused.
		iTween.MoveTo(panel,iTween.Hash("position",inPos,
			"time",1.4f,"islocal",true,"ignoretimescale",Time.timeScale<=0.9f,
			 "easetype",iTween.EaseType.easeOutBounce,
			"oncomplete", "MoveInFinished", "oncompletetarget", gameObject ));	
	}

	void MoveInFinished()
	{
		iTween.MoveTo(panel,iTween.Hash("position",outPos,
			"time",1.4f,"islocal",true,"ignoretimescale",Time.timeScale<=0.9f,
			"easetype",iTween.EaseType.easeInBack,
			"oncomplete", "MoveOutFinished", "oncompletetarget", gameObject ));	
	}

	void MoveOutFinished()
	{
		isMessageDisplaying = false;
	}

	/// <summary>
	/// Only enqueues; Update shows entries in arrival order, one per in-and-out cycle of about 2.8
	/// seconds.
	/// </summary>
	public void DisplayEvent(string eventStr, EventDisplayType edType)
	{
		messageQueue.Enqueue(new Pair<string, EventDisplayType> (eventStr,edType));
	}

}
