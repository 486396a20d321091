/*
 * Abstract contract for a sign-in platform: state properties with protected setters, and SignIn
 * reporting the user id through a callback.
 */
using System;

namespace JALNEDOR.Takeover
{
	public abstract class TakeoverPlatformBase
	{
		abstract public string UserId
		{
			get;
			protected set;
		}

		abstract public bool IsInitialized
		{
			get;
			protected set;
		}

		abstract public bool IsSignedIn
		{
			get;
			protected set;
		}

		abstract public void SignIn(Action<string> result);
		abstract public void SignOut();
	}
}
