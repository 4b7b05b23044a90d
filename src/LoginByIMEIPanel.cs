/*
 * When enabled with a stored user ID, shows that user's name, email and billing balance. Its
 * handlers either continue to the shopping panel or log out and return to the welcome panel.
 */
using UnityEngine;

public class LoginByIMEIPanel : MonoBehaviour
{
	public EvleVioPanel evleVioPanel;
	public UILabel txtName;
	public UILabel txtMoney;
	
	private void OnEnable()
	{
		if(EvleVio.GlobalData.userID != null)
		{
			txtName.text 	= EvleVio.GlobalData.userName + " - " + EvleVio.GlobalData.userEmail;
			txtMoney.text 	= EvleVio.GlobalData.billingBalance.ToString();
		}
	}
	
	private void HandleSwitchAccount()
	{
		EvleVio.GlobalData.UserLogout();
		evleVioPanel.GoToState(evleVioPanel.welcomePanel);
	}
	
	private void HandleEnterClick()
	{
		evleVioPanel.GoToState(evleVioPanel.shoppingPanel);
	}
}
