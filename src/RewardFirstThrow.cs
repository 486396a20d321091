/*
 * Holds constants for an install-info endpoint and a first-login key, plus a field for a JSON web
 * operation.
 */
using JsonFx.Json;
using ObveZa.MonoBehaviour.WWW;
using ObveZa.MonoBehaviour.WWW.Json;

using UnityEngine;
using UnityEngine.UI;


using Facebook.Unity;
using Random = UnityEngine.Random;

public class RewardFirstThrow : MonoBehaviour
{
    public const string URL_INSERT_CF_APP_INSTALL_DATA = "http://203.0.113.10:8080/reward/rest/user/insert_install_info";
    public const string INSERT_CF_APP_INSTALL_KEY = "com.obveza.firstlogin";

    private ObveZa.MonoBehaviour.WWW.Json.JsonOperation operation;
}
