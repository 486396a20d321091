/*
 * Holds a target GameObject and a method name so a call can be set up in the Inspector and fired
 * later through SendMessage with one string argument. Send() and Call() pass the stored
 * stringParam and Send(string) passes another; a null target does nothing.
 */
using UnityEngine;

[System.Serializable]
public class CallMethod
{
    public GameObject target;
    public string methodName;
    public string stringParam;

    public CallMethod()
    {

    }

    public CallMethod(GameObject target, string methodName) : this(target, methodName, string.Empty)
    {
    }

    public CallMethod(GameObject target, string methodName, string stringParam)
    {
        this.target = target;
        this.methodName = methodName;
        this.stringParam = stringParam;
    }

    public void Send()
    {
        Send(this.stringParam);
    }

    public void Call()
    {
        Send();
    }

    public void Send(string stringParam)
    {
        if(this.target != null)
        {
            this.target.SendMessage(this.methodName, stringParam, SendMessageOptions.DontRequireReceiver);
        }
    }
}
