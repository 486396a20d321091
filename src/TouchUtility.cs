/*
 * Handles an NGUI-style OnClick on this object, subject to an optional click limit. A configured
 * scene takes priority and triggers a scene change. Otherwise the click is forwarded by
 * SendMessage to each listed target, and a touch sound plays. A latched flag lets polling code
 * read each click once through GetClick.
 */
using UnityEngine;
using GameScene;
[AddComponentMenu("UI/TouchUtility")]
public class TouchUtility:MonoBehaviour {

    public int index;
    public string name;
    public SceneManager.Scene scene;
	/// <summary>
	/// Negative means unlimited. A positive value is decremented per click, and 0 ignores further
	/// clicks, so 2 allows exactly two.
	/// </summary>
	public int limit = -1;

    [System.Serializable]
    public class SendGameObject
    {
        public GameObject gameObject;
        public string methodName = "OnClick";
        public SendGameObject(GameObject gameObject,string methodName)
        {
            this.gameObject = gameObject;
            this.methodName = methodName;
        }
    }

    public SendGameObject[] sendGameObject = { new SendGameObject(null,"OnClick") };
	public bool playSound = true;

	bool isClick;

	/// <summary>
	/// isClick is set by OnClick and cleared here, so each click is reported to only one GetClick
	/// call.
	/// </summary>
	public bool GetClick(){
		bool result = isClick;
		isClick = false;
		return result;
	}

    void OnClick()
    {
		if (limit == 0)
			return;
		if (limit > 0)
			limit--;

		isClick = true;

        // When a scene is set, the click changes scene and skips both the messages and the sound.
        if (scene != SceneManager.Scene.none)
        {
            Global.scene.SceneChange(scene);
        }
        else
        {
            //push event
            if (sendGameObject != null && sendGameObject!=null)
            {
                for (int i = 0; i < sendGameObject.Length; i++)
                {
                    if(sendGameObject[i]!=null && sendGameObject[i].gameObject && !string.IsNullOrEmpty(sendGameObject[i].methodName))
                    {
                        // Each target receives this TouchUtility as the message argument, and
                        // targets lacking the method are skipped without error.
                        sendGameObject[i].gameObject.SendMessage(sendGameObject[i].methodName, this, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
			if(playSound)
            {
				MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);
			}
        }
    }

    void Awake()
    {
		isClick = false;
        // An empty name falls back to the GameObject's name.
        if (string.IsNullOrEmpty(name))
            name = gameObject.name;
    }
}
