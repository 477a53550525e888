/*
 * Wraps a cloud user account behind null-tolerant accessors and static helpers for login, logout,
 * password and email changes, and user lookup. Most calls that reach the service first add one to
 * mResource.Instance.APICall. Reads return a default such as null, false or 0 instead of throwing
 * when no user is wrapped or a key is absent. Although the class derives from Dictionary, its Keys
 * and string indexer work on the wrapped user, not on the inherited dictionary storage.
 */
using UnityEngine;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class KiiWrapperUser : Dictionary <string, object > {

	KiiUser _data;

	public KiiWrapperUser(KiiUser obj) {
		_data = obj;
	}

	// =============================================================================
	public static KiiWrapperBucket Bucket(string name, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save) {
		// The static helpers use KiiUser.CurrentUser, so they need a logged-in user, while the
		// lowercase bucket and topic methods use the wrapped user.
		return new KiiWrapperBucket(KiiUser.CurrentUser.Bucket(name), name, level);
	}

	public KiiWrapperBucket bucket(string name, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save) {
		return new KiiWrapperBucket(_data.Bucket(name), name, level);
	}

	public static KiiWrapperTopic Topic(string name, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save) {
		return new KiiWrapperTopic(KiiUser.CurrentUser.Topic(name), name, level);
	}

	public KiiWrapperTopic topic(string name, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save) {
		return new KiiWrapperTopic(_data.Topic(name), name, level);
	}

	// =============================================================================
	public KiiUser origin {
		get {
			return _data;
		}
	}

	/// <summary>
	/// Returns the wrapped user's keys, not the inherited dictionary's, and null when no user is
	/// wrapped.
	/// </summary>
	public IEnumerable<string> Keys {
		get {
			if(_data == null) return null;
			return _data.Keys();
		}
	}

	/// <summary>
	/// Writes go straight to the wrapped user and are dropped when none is wrapped.
	/// </summary>
	public object this[string key] {
		set {
		   if(_data == null) return;
			_data[key] = value;
		}
	}

	public string Country {
		get {
			if(_data == null) return null;
			return _data.Country;
		}
		set {
			if(_data != null) _data.Country = value;
		}
	}

	public string ID {
		get {
			if(_data == null) return null;
			return _data.ID;
		}
	}

	public string Username {
		get {
			if(_data == null) return null;
			return _data.Username;
		}
	}

	public string Displayname {
		get {
			if(_data == null) return null;
			return _data.Displayname;
		}
		set {
			if(_data != null) _data.Displayname = value;
		}
	}

	public string Email {
		get {
			if(_data == null) return null;
			return _data.Email;
		}
	}

	public bool EmailVerified {
		get {
			if(_data == null) return false;
			return _data.EmailVerified;
		}
	}

	public string Phone {
		get {
			if(_data == null) return null;
			return _data.Phone;
		}
	}

	public bool PhoneVerified {
		get {
			if(_data == null) return false;
			return _data.PhoneVerified;
		}
	}

	public bool Disabled {
		get {
			if(_data == null) return false;
			return _data.Disabled;
		}
	}

	/// <summary>
	/// A stored 0 and a missing key give the same result, so call Has first when the difference
	/// matters; the other getters behave the same with their own defaults.
	/// </summary>
	public int GetInt(string key) {
		if(_data == null || ! _data.Has(key)) return 0;
		return _data.GetInt(key);
	}

	public long GetLong(string key) {
		if(_data == null || ! _data.Has(key)) return 0;
		return _data.GetLong(key);
	}

	public double GetDouble(string key) {
		if(_data == null || ! _data.Has(key)) return 0;
		return _data.GetDouble(key);
	}

	public string GetString(string key) {
		if(_data == null || ! _data.Has(key)) return null;
		return _data.GetString(key);
	}

	public bool GetBoolean(string key) {
		if(_data == null || ! _data.Has(key)) return false;
		return _data.GetBoolean(key);
	}

	public byte[] GetByteArray(string key) {
		if(_data == null || ! _data.Has(key)) return null;
		return _data.GetByteArray(key);
	}

	public bool Has(string key) {
		if(_data == null || ! _data.Has(key)) return false;
		return true;
	}

	public KiiPushSubscription PushSubscription {
		get {
			if(_data == null) return null;
			return _data.PushSubscription;
		}
	}

	/// <summary>
	/// Counts one API call, then wraps whatever user the lookup returns.
	/// </summary>
	public static KiiWrapperUser FindUserByUserName(string id) {
		mResource.Instance.APICall++;
		return new KiiWrapperUser(KiiUser.FindUserByUserName(id));
	}

	public static KiiUser.Builder BuilderWithName(string id) {
		return KiiUser.BuilderWithName(id);
	}

	/// <summary>
	/// ログイン処理
	/// </summary>
	/// <param name="id">ログインID</param>
	/// <param name="pass">ログインパスワード</param>
	/// <returns>KiiWrapperUser</returns>
	public static KiiWrapperUser LogIn(string id, string pass) {
		// Each static account call counts one API call before delegating to KiiUser, so the
		// counter rises even when the call then throws.
		mResource.Instance.APICall++;
		return new KiiWrapperUser(KiiUser.LogIn(id, pass));
	}

	/// <summary>
	/// ログアウト処理
	/// </summary>
	public static void LogOut() {
		mResource.Instance.APICall++;
		KiiUser.LogOut();
	}

	/// <summary>
	/// メールパスワード送信
	/// </summary>
	public static void ResetPassword(string mail) {
		mResource.Instance.APICall++;
		KiiUser.ResetPassword(mail);
	}

	/// <summary>
	/// パスワード変更
	/// </summary>
	public static void ChangePassword(string newPass, string oldPass) {
		mResource.Instance.APICall++;
		KiiUser.ChangePassword(newPass, oldPass);
	}

	// findUserByEmail	メール送受信で使われるアドレスからKiiUserを取得する
	public static KiiWrapperUser FindUserByEmail(string mailAddress) {
		mResource.Instance.APICall++;
		return new KiiWrapperUser(KiiUser.FindUserByEmail(mailAddress));
	}

	/// <summary>
	/// メール変更
	/// </summary>
	public static void ChangeEmail(string mailAddress) {
		mResource.Instance.APICall++;
		KiiUser.ChangeEmail(mailAddress);
	}

	/// <summary>
	/// Unlike LogIn, this sign-in helper does not add to the API call counter.
	/// </summary>
	public static KiiWrapperUser LoginWithToken(string token) {
		return new KiiWrapperUser(KiiUser.LoginWithToken(token));
	}

	public static string AccessToken {
		get {
			return KiiUser.AccessToken;
		}
	}

	/// <summary>
	/// ユーザーデータURI取得
	/// </summary>
	/// <returns>uri</returns>
	public System.Uri Uri {
		get {
			if(_data == null) return null;
			return _data.Uri;
		}
	}

	/// <summary>
	/// ユーザーデータ更新
	/// </summary>
	public void Refresh() {
		// Refresh and Update both skip silently when no user is wrapped and otherwise count one
		// API call before calling the wrapped user.
		if(_data == null) return;
		mResource.Instance.APICall++;
		_data.Refresh();
	}

	/// <summary>
	/// ユーザーデータ更新
	/// </summary>
	public void Update() {
		if(_data == null) return;
		mResource.Instance.APICall++;
		_data.Update();
	}

	/// <summary>
	/// Registers the wrapped user with the given password after counting one API call; nothing
	/// happens without a user.
	/// </summary>
	public void Register(string pass) {
	if(_data == null) return;
		mResource.Instance.APICall++;
		_data.Register(pass);
	}
}
