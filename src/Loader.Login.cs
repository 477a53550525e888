/*
 * Signs the app into a cloud user account through KiiWrapperUser and keeps the session's access
 * token in mResource.Mode.setting.AccessToken. AutoLogin reuses a stored token and otherwise falls
 * back to NewLogin. NewLogin signs in the shared guest account, registers a new account under a
 * random unused user name with UserName as its display name, then logs in and stores the new
 * token. GuestLogin creates the shared guest account when its login fails.
 */
using KiiCorp.Cloud.Storage;
using System;
using UnityEngine;

/// <summary>
/// Kii Login
/// </summary>
public static class KiiLoaderLogin
{
	/// <summary>
	/// ユーザーの登録を行いました。
	/// </summary>
	public static bool UserRegister  = false;

	/// <summary>
	/// 入力されたユーザー名
	/// </summary>
	public static string UserName  = string.Empty;

	/// <summary>
	/// KiiLoaderLogin.AutoLogin
	/// 自動ログイン関数
	/// </summary>
	public static KiiWrapperUser AutoLogin()
	{
		// A NetworkException is rethrown to the caller; any other failure falls through to
		// creating a new account.
		try
		{
			if (isAccessToken())
			{
				return KiiWrapperUser.LoginWithToken(getAccessToken());
			}
			else
			{
				return KiiLoaderLogin.NewLogin();
			}
		}
		catch (NetworkException ex)
		{
			throw ex;
		}
		catch (Exception ex2)
		{
			Debug.Log(ex2.Message);
			return KiiLoaderLogin.NewLogin();
		}
	}

	/// <summary>
	/// KiiLoaderLogin.Login
	/// 指定ユーザーでログインを行う
	/// </summary>
	/// <param name="id">ユーザー名</param>
	/// <param name="pw">ユーザー名に紐づくパスワード</param>
	public static KiiWrapperUser Login(string id, string pw)
	{
		return KiiWrapperUser.LogIn(id, pw);
	}

	/// <summary>
	/// 共通アカウントでログイン
	/// </summary>
	/// <returns></returns>
	public static KiiWrapperUser GuestLogin()
	{
		try
		{
			return UserData.setGuestFlag(KiiWrapperUser.LogIn(mUtil.sha256(Setting.InitUserData.GuestID), Setting.InitUserData.GuestKey));
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
			return KiiLoaderLogin.NewGuestCreate();
		}
	}

	/// <summary>
	/// いずれにも認証出来ない場合、または新規
	/// </summary>
	public static KiiWrapperUser NewLogin()
	{
		try
		{
            mResource.Mode.setting.AccessToken = null;
			// Progress under "TitleCreateProcess" moves through 0.25, 0.5 and 0.75 as the steps
			// complete.
			mResource.Progress.set("TitleCreateProcess", 25f/100f);
			// UserName must have at least two characters; otherwise the whole call fails with
			// "BadRequest".
			if (string.IsNullOrEmpty(UserName) || UserName.Length < 2)
			{
				throw new Exception("BadRequest");
			}
			// Guest login comes first, and its result is not used.
			KiiLoaderLogin.GuestLogin();
			string username = string.Empty;
			try
			{
				// Draws random names until one is not found; if the lookup throws, the last drawn
				// name is used as is.
				do
				{
					username = mUtil.GenerateCode(Setting.Bucket.IDLength);
				}
				while (KiiWrapperUser.FindUserByUserName(username) != null);
			}
			catch (Exception ex)
			{
				Debug.Log(ex.StackTrace);
			}
			mResource.Progress.set("TitleCreateProcess", 50f/100f);
			string text2 = mUtil.GenerateCode(Setting.Bucket.PasswordLength);
			KiiUser.Builder builder = KiiUser.BuilderWithName(username);
			KiiWrapperUser kiiWrapperUser = new KiiWrapperUser(builder.Build());
			kiiWrapperUser["Name"] = UserName;
			kiiWrapperUser.Displayname = UserName;
			kiiWrapperUser.Register(text2);
			mResource.Progress.set("TitleCreateProcess", 75f/100f);
			UserData.InitData(new UserData(kiiWrapperUser, true));
			// Logs in with the new credentials so that the token stored next belongs to the new
			// account.
			kiiWrapperUser = KiiLoaderLogin.Login(username, text2);
			setAccessToken(KiiWrapperUser.AccessToken);
			UserRegister = true;
			return kiiWrapperUser;
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
			throw ex;
		}
	}

	/// <summary>
	/// 共通アカウントの作成
	/// </summary>
	/// <returns></returns>
	public static KiiWrapperUser NewGuestCreate()
	{
		// The guest's user name is the SHA-256 of GuestID, matching GuestLogin, and GuestID itself
		// is set as its email.
		KiiUser.Builder builder = KiiUser.BuilderWithName(mUtil.sha256(Setting.InitUserData.GuestID));
		builder.WithEmail(Setting.InitUserData.GuestID);
		KiiUser kiiUser = builder.Build();
		kiiUser["Name"] = "Guest";
		kiiUser.Displayname = "Guest";
		kiiUser.Register(Setting.InitUserData.GuestKey);
		UserData.InitData(new UserData(new KiiWrapperUser(kiiUser), true));
		return UserData.setGuestFlag(KiiLoaderLogin.Login(mUtil.sha256(Setting.InitUserData.GuestID), Setting.InitUserData.GuestKey));
	}

	/// <summary>
	/// Returns false for a null or empty token.
	/// </summary>
	public static bool isAccessToken()
	{
		return !string.IsNullOrEmpty(mResource.Mode.setting.AccessToken);
	}

	public static string getAccessToken()
	{
		return mResource.Mode.setting.AccessToken;
	}

	public static void setAccessToken(string token)
	{
		mResource.Mode.setting.AccessToken = token;
	}

	public static void removeAccessToken()
	{
		mResource.Mode.setting.AccessToken = null;            
	}
}
