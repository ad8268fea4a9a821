/*
 * Starts the Supersonic agent and its offerwall when the object starts, and subscribes handlers to
 * the SDK's static offerwall events while the component is enabled. A button callback shows the
 * wall. When the SDK reports credits, the handler asks for the credit balance and logs the
 * credited and total amounts taken from the event dictionary.
 */
using UnityEngine;

public class SuperSonicBox : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Supersonic.Agent.start();
		// The device identifier serves as the offerwall user id, so credits follow the device
		// rather than an account.
		string _userid = SystemInfo.deviceUniqueIdentifier;
		string appkey = "YOUR_SUPERSONIC_APP_KEY";
		Supersonic.Agent.initOfferwall(appkey, _userid);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnEnable()
	{
		///Offerwall Events
		SupersonicEvents.onOfferwallInitSuccessEvent += OfferwallInitSuccessEvent;
		SupersonicEvents.onOfferwallInitFailEvent += OfferwallInitFailEvent;
		SupersonicEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
		SupersonicEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
		SupersonicEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
		SupersonicEvents.onOfferwallShowFailEvent += OfferwallShowFailEvent;
		SupersonicEvents.onGetOfferwallCreditsFailEvent += GetOfferwallCreditsFailEvent;

	}

	/// <summary>
	/// Removing each handler mirrors OnEnable, so a disabled or destroyed component is not left
	/// subscribed to the SDK's static events.
	/// </summary>
	void OnDisable()
	{
		///Offerwall Events
		SupersonicEvents.onOfferwallInitSuccessEvent -= OfferwallInitSuccessEvent;
		SupersonicEvents.onOfferwallInitFailEvent -= OfferwallInitFailEvent;
		SupersonicEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
		SupersonicEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
		SupersonicEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
		SupersonicEvents.onOfferwallShowFailEvent -= OfferwallShowFailEvent;
		SupersonicEvents.onGetOfferwallCreditsFailEvent -= GetOfferwallCreditsFailEvent;


	}



	void OfferwallInitSuccessEvent() {
		Debug.Log("Esta el OfferWall preparado para mostrarse");

	}
	
	void OfferwallInitFailEvent(SupersonicError error) {
		
		
	}
	
	void OfferwallOpenedEvent() 
	
	{
		
	}
	
	void OfferwallShowFailEvent(SupersonicError error) 
	
	{
		
	}
	
	void OfferwallAdCreditedEvent(System.Collections.Generic.Dictionary<string, object> dict)
	{
		//User earned currency from offerwall. You can call the API at this point to get the available number of currency user has earned from Offerwall 
		Supersonic.Agent.getOfferwallCredits();
		
		// Indexing needs both the credits and totalCredits keys. If either key is missing, a
		// KeyNotFoundException is thrown.
		Debug.Log("I got OfferwallAdCreditedEvent, current credits =" + dict["credits"] + "totalCredits = " + dict["totalCredits"]);
		
		
	}
	
	void GetOfferwallCreditsFailEvent(SupersonicError error) {
		
		
	}
	
	void OfferwallClosedEvent() {
	}
	


	public void OnButtonOfferwall(){

		Debug.Log("Aqui se tiene que mostrar");
		Supersonic.Agent.showOfferwall();
	}





}
