/*
 * Starts a user session: with no stored generated id it registers a new user, otherwise it logs in
 * and prints the returned user id and server time.
 */
using JALNEDOR.User;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CFSample : MonoBehaviour
{
    private void Start()
    {
        if (string.IsNullOrEmpty(UserManager.GenerateId))
        {
            UserManager.Register(null, null);
        }
        else
        {
            UserManager.Login((json) =>
            {
                Debug.Log(json.user.generateId);
                Debug.Log(json.serverDateTime);

                // DateTime.Parse uses the current culture and throws on a null or unparsable
                // string.
                DateTime dt = DateTime.Parse(json.serverDateTime);

                Debug.Log("aaaaa"+dt.ToString());

            }, null);
        }
    }
}
