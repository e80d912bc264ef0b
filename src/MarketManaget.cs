/*
 * Runs the coin shop window. It shows the player's balance and keeps it current each frame, fills
 * the price labels, and spends coins on hint bundles. Closing the window lowers the shared freeze
 * counter that the overlay scripts read.
 */
using UnityEngine;
using System.Collections;

public class MarketManaget : MonoBehaviour
{
	
	[SerializeField]
	UILabel MoneyLabel;
	[SerializeField]
	UILabel MoneyOne;
	[SerializeField]
	UILabel MoneyTwo;		
	[SerializeField]
	UILabel MoneyTree;
	[SerializeField]
	UILabel MoneyFour;
	[SerializeField]
	Texture2D imageLogo;
	
	int money;
	string text = string.Empty;
	
	void Start()
	{
		text = Localization.Get("coint");
		MoneyLabel.bitmapFont = FontManager.instance.GetActualFontAtlases();
		money = AlchemyPlayer.Instance.Money;
		MoneyLabel.text = money.ToString();
		StartCoroutine(SetPrice());
		
	}
	
	IEnumerator SetPrice()
	{
		
		MoneyOne.text = Localization.Get("na");
		MoneyTwo.text = Localization.Get("na");
		MoneyTree.text = Localization.Get("na");
		MoneyFour.text = Localization.Get("na");
		// Sets all four price labels to the localized "na" text, then yields once and ends.
		yield return null;
	}
	
	void LateUpdate()
	{
	 	if (money != AlchemyPlayer.Instance.Money)
		{
			money = AlchemyPlayer.Instance.Money;
			MoneyLabel.text = money.ToString();
		}
	}
			
	public void CloseWindow()
	{
		GameAnalistic.SendEvent("Earth:Close market");
		PlayClick();
		// Lowers the shared freeze counter before hiding the window; the freeze overlay and alpha
		// fade react once it reaches zero.
		AlchemyPlayer.Instance.IsFreez--;
		gameObject.SetActive(false);
	
	}
	
	/// <summary>
	/// Each coin-pack button only records an analytics event; the balance is not changed here.
	/// </summary>
	public void buy100money()
	{
		GameAnalistic.SendEvent("Earth:Buy 100 money");
	}
	
	public void buy500money()
	{
		GameAnalistic.SendEvent("Earth:Buy 500 money");
	}
	
	public void buy1000money()
	{
		GameAnalistic.SendEvent("Earth:Buy 1000 money");
	}
	
	public void buy10000money()
	{
		GameAnalistic.SendEvent("Earth:Buy 10000 money");
	}
	
	public void buyMillionMoney()
	{
		GameAnalistic.SendEvent("Earth:Buy 100000 money");
	}
	
	public void BuyHintShow()
	{
		GameAnalistic.SendEvent("Earth:Buy hint show");
		PlayClick ();
		// Nothing is bought when the balance is below the price, although the event and the click
		// sound still fire. Prices: 25 coins buys one hint element, 60 one hint reaction, 700 ten
		// of each and 5000 a hundred of each.
		if (AlchemyPlayer.Instance.Money>=25)
		{
			AlchemyPlayer.Instance.DecMoney(25);
			AlchemyPlayer.Instance.IncHintElement(1);
		}
	}
	
	public void BuyHintElement()
	{
		GameAnalistic.SendEvent("Earth:Buy hint element");
		PlayClick ();
		if (AlchemyPlayer.Instance.Money>=60)
		{
			AlchemyPlayer.Instance.DecMoney(60);
			AlchemyPlayer.Instance.IncHintReaction(1);
		}
	}
	
	public void BuyPackage()
	{
		GameAnalistic.SendEvent("Earth:Buy small package");
		PlayClick();
		if (AlchemyPlayer.Instance.Money>=700)
		{
			AlchemyPlayer.Instance.DecMoney(700);
			AlchemyPlayer.Instance.IncHintElement(10);
			AlchemyPlayer.Instance.IncHintReaction(10);
		}
	}
	
	public void BuyPackageFull()
	{
		GameAnalistic.SendEvent("Earth:Buy big package");
		PlayClick();
		if (AlchemyPlayer.Instance.Money >= 5000)
		{
			AlchemyPlayer.Instance.DecMoney(5000);
			AlchemyPlayer.Instance.IncHintElement(100);
			AlchemyPlayer.Instance.IncHintReaction(100);
		}
	}
	
	public void LookMedia()
	{
		PlayClick();
	}
	
	public void LookYouTube()
	{
		PlayClick();
		Application.OpenURL("https://www.youtube.com/watch?v=8X3YZVYXtsM");
	    // Credits 50 coins as soon as the video page is opened.
	    AlchemyPlayer.Instance.IncMoney(50);
	}
	
	void PlayClick()
	{
	   AudioList.Instance.PlayAudioClip("ButtonClick",1);
	}
	
}
