/*
 * Forwards an animation event to a configured list of target objects, activating each inactive
 * target and sending it a named method call with a string argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationEvent : MonoBehaviour {
	public List<TouchMessage.SendObject> sendObjects;
	
	public void Event(){
		ExecuteSendMessage(this.sendObjects);
	}
	
	public void A(){

	}
	
	public void B(int b){
		
	}
	
	public void C(string c){
		
	}

    private void ExecuteSendMessage(List<TouchMessage.SendObject> sendObjectList)
    {
        for (int i = 0; i < sendObjectList.Count; ++i)
        {
            if (sendObjectList[i].sendObject != null)
            {
                if (!sendObjectList[i].sendObject.activeSelf)
                {
					sendObjectList[i].sendObject.SetActive(true);
                }
				// Any exception a receiver throws is swallowed, so one failing target does not
				// stop the remaining targets from getting their message.
				try{
					sendObjectList[i].sendObject.SendMessage(sendObjectList[i].methodName, sendObjectList[i].stringParam, SendMessageOptions.DontRequireReceiver);
				}catch{
					
				}
            }
        }
    }
}
