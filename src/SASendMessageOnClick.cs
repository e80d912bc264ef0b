/*
 * On click, calls the method named MethodName on Reciver by SendMessage; no error is raised if
 * nothing handles it.
 */
using UnityEngine;

public class SASendMessageOnClick : SAOnClickAction {
	public GameObject Reciver;
	public string MethodName;
	
	
	
	protected override void OnClick() {
		Reciver.SendMessage(MethodName, SendMessageOptions.DontRequireReceiver);
		
	}
}
