/*
 * Runs the timed online coin reward: ButtonOclick rolls an amount, opens the reward popup and
 * starts a home-panel countdown that lengthens with each claim, and GainAward credits the coins.
 * The amount and a claimed flag are kept in PlayerPrefs under "coin" and "count", so GainAward
 * reads what ButtonOclick stored. Update calls GainAward whenever SDK.isAdd is set, and GainAward
 * clears that flag, so each setting pays out once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using LitJson;

public class OnlineAward : MonoBehaviour	
{
	public Button[] awardButs;
	public GameObject awardGuang;
    private int coin,awardOnlineNums,one;
	void Start () 
	{
		transform.GetComponent<Button>().onClick.AddListener(ButtonOclick);
		transform.Find("Image/Button").GetComponent<Button>().onClick.AddListener(GainAward);
		transform.Find("Image/adButton").GetComponent<Button>().onClick.AddListener(AdButtonOnClick);

		transform.Find("Image/Button").GetComponent<Button>().enabled = true;
		transform.Find("Image/adButton").GetComponent<Button>().enabled = true;
		if(!SDK.IsShowAdButton())
		{
			transform.Find("Image/adButton").gameObject.SetActive(false);
			// When the ad button is hidden, the claim button moves down to y -250 into the space
			// it leaves.
			transform.Find("Image/Button").transform.localPosition = new Vector2(transform.Find("Image/Button").transform.localPosition.x,-250.0f);
		}
	}

	public void ButtonOclick()	//按钮控制
	{
		// Integer Random.Range excludes the top value, so the reward is 10 to 30 coins.
		coin = UnityEngine.Random.Range(10,31);
		PlayerPrefs.SetInt("coin",coin);
		// Resets the claimed flag so the next GainAward pays this roll.
		PlayerPrefs.SetInt("count",0);
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetComponent<Button>().enabled = false;
		transform.Find("Image/Button").GetComponent<Button>().enabled = true;
		transform.Find("Image/adButton").GetComponent<Button>().enabled = true;
		for(int k = 0; k < UI.homePanel.OAcoinText.Length; k++)
		{
			UI.homePanel.OAcoinText[k].text = "X" + coin.ToString();
		}
		
		for (int i = 0; i < awardButs.Length; i++)
		{
			awardButs[i].enabled = false;
		}
		awardOnlineNums = PlayerPrefs.GetInt("awardOnlineNums");
		UI.homePanel.timeOgj.SetActive(true);
		// Countdown seconds depend on claims made so far: 0 gives 120, 1 gives 360, 2 gives 900, 3
		// gives 1800, and 4 or more give 3600; the third press reads 2, waits 900 and stores 3.
		switch(awardOnlineNums)
		{
			case 0:	
				UI.homePanel.countDownTime = 120;
				break;
			case 1:
				UI.homePanel.countDownTime = 360;
				break;
			case 2:
				UI.homePanel.countDownTime = 900;
				break;
			case 3:
				UI.homePanel.countDownTime = 1800;
				break;
			case 4:
				UI.homePanel.countDownTime = 3600;
				break;
			default:
				UI.homePanel.countDownTime = 3600;
				break;
		}
		awardOnlineNums++;
		PlayerPrefs.SetInt("awardOnlineNums",awardOnlineNums);
		UI.homePanel.timeOgj.transform.parent.GetComponent<Button>().enabled = false;
	}

	public void GainAward()
	{
		// With the ad flag set, the payout is double the roll if nothing was claimed yet,
		// otherwise the roll once more; without the flag, coins are added only while "count" is 0.
		// With coin 20, an ad first gives 40 and an ad after a claim gives 20.
		if(SDK.isAdd)
		{
			if(PlayerPrefs.GetInt("count") == 0)
			{
				Game.userData.coins +=2 *PlayerPrefs.GetInt("coin");//如果广告成功领取的是double倍的金额
			}
			else
			{
				Game.userData.coins +=PlayerPrefs.GetInt("coin");//如果已经领取了原金额，则看广告的话只能领取正常的金额。
			}

			for(int j = 0; j < UI.homePanel.OAcoinText.Length; j++)
			{
				UI.homePanel.OAcoinText[j].text = "X" + 2 * PlayerPrefs.GetInt("coin");
			}
		}
		else if(!SDK.isAdd)
		{
			if(PlayerPrefs.GetInt("count") == 0)
			{
				Game.userData.coins +=PlayerPrefs.GetInt("coin");
			}
		}
		Game.SaveUserData();
		UI.homePanel.totalCoins.text = Game.userData.coins.ToString();
		AudioManager.PlaySound("award",false,true);
		// Marks this roll as claimed so a second plain claim adds nothing.
		PlayerPrefs.SetInt("count",1);
		transform.Find("Image/Button").GetComponent<Button>().enabled = false;
		transform.Find("Image/Button").GetComponent<Image>().sprite = Resources.Load("Buttons/领取点击", typeof(Sprite)) as Sprite;
		SDK.isAdd = false;
	}

	public void Update()
	{
		if(transform.Find("Image").gameObject.activeSelf == true)
		{
			transform.Find("Image/guang").Rotate(Vector3.forward,-0.4f);
		}
		if(SDK.isAdd)
		{
			GainAward();
		}
	}

	public void AdButtonOnClick()
	{
		SDK.instance.GameADshow(2);//double
		GainAward();
		transform.Find("Image/Button").GetComponent<Button>().enabled = false;
		transform.Find("Image/Button").GetComponent<Image>().sprite = Resources.Load("Buttons/领取点击", typeof(Sprite)) as Sprite;
		transform.Find("Image/adButton").GetComponent<Button>().enabled = false;
		transform.Find("Image/adButton").GetComponent<Image>().sprite = Resources.Load("Buttons/Onldouble", typeof(Sprite)) as Sprite;
	}
}
