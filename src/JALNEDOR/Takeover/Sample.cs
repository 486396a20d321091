/*
 * Unity demo component that drives both sign-in platforms and appends their UserId and IsSignedIn
 * to a UI Text. The log methods only add lines to the _tmp buffer. Update moves that buffer into
 * the label once per frame and empties it. Start logs the initial state, and the public sign-in
 * and sign-out methods log again afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALNEDOR.Takeover
{
	public class Sample : MonoBehaviour
	{
		[SerializeField] private Text _text;

		private string _tmp = string.Empty;

		private void Update()
		{
			if (string.IsNullOrEmpty(_tmp)) {
				return;
			}
			_text.text += _tmp;
			_tmp = string.Empty;
		}

		private void Start()
		{
			GooglePlayGamesLog();
			FacebookLog();
		}

		public void GooglePlayGamesSignIn()
		{
			// Logging inside the callback shows the state after the asynchronous sign-in
			// completes, not when it was requested.
			Takeover.GooglePlayGames.SignIn(delegate(string id) {
				GooglePlayGamesLog();
			});
		}

		public void GooglePlayGamesSignOut()
		{
			Takeover.GooglePlayGames.SignOut();
			GooglePlayGamesLog();
		}

		private void GooglePlayGamesLog()
		{
			_tmp += "\nTakeover.GooglePlayGames.UserId : " + ((null != Takeover.GooglePlayGames.UserId)? Takeover.GooglePlayGames.UserId : "null");
			_tmp += "\nTakeover.GooglePlayGames.IsSignedIn : " + Takeover.GooglePlayGames.IsSignedIn;
		}

		public void FacebookSignIn()
		{
			Takeover.Facebook.SignIn(delegate(string id) {
				FacebookLog();
			});
		}

		public void FacebookSignOut()
		{
			Takeover.Facebook.SignOut();
			FacebookLog();
		}

		private void FacebookLog()
		{
			_tmp += "\nTakeover.Facebook.UserId : " + ((null != Takeover.Facebook.UserId)? Takeover.Facebook.UserId : "null");
			_tmp += "\nTakeover.Facebook.IsSignedIn : " + Takeover.Facebook.IsSignedIn;
		}
	}
}
