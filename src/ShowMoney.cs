using UnityEngine;

public class ShowMoney : MonoBehaviour 
{
	// ссылка на лейбл показа денег
	private UILabel label;
	// переменная денег
	private int money;
	// Use this for initialization
	void Start () 
	{
		label = GetComponentInChildren<UILabel>();// поиск нужного компонента
		if(null != label)
		{
			money = AlchemyPlayer.Instance.Money;
			label.text = "Money: " + money.ToString();
		}
	}// end Start
	
	// метод зацикленного вызова
	void LateUpdate () 
	{
		// The label is rebuilt only when the amount changes, not every frame.
		if((null != label) && (money != AlchemyPlayer.Instance.Money))// если переменная денег и данные в базе не равны
		{
			money = AlchemyPlayer.Instance.Money;
			label.text = "Money: " + money.ToString();
		}// корректируем значения
	}// end LateUpdate
}// end ShowMoney
