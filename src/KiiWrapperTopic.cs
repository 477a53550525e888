/*
 * Wraps a push topic so callers can check, save or delete it and broadcast messages to its
 * subscribers; Exists, Save and Delete each add one to mResource.Instance.APICall. SendMessage and
 * ResMessage build the same payload from the current user's ID and name plus the mode, subject and
 * text, with matching Android and iOS parts. They differ only in the extra can flag and in that
 * ResMessage sends with a callback.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class KiiWrapperTopic {
	KiiTopic _data;
	public string topicName;
	KiiWrapper.SaveLevel level;

	public KiiWrapperTopic(KiiTopic obj, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save) {
		this._data = obj;
		this.level = level;
	}

	public KiiWrapperTopic(KiiTopic obj, string topicName, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save) {
		this._data = obj;
		this.topicName = topicName;
		this.level = level;
	}

	public KiiTopic origin {
		get { return _data; }
		set { _data = value; }
	}

	public System.Uri Uri {
		get {
			if(_data == null) return null;
			return _data.Uri;
		}
	}

	public bool Exists() {
		if(_data == null) return false;
		mResource.Instance.APICall++;
		return _data.Exists();
	}

	public void SendMessage(ModeData.Mode mode, string subject, string msg, string other = null, string otherID = null) {
		// Nothing is sent when there is no topic or it does not exist, and the caller gets no
		// signal either way.
		if(_data == null || ! _data.Exists()) return;
		KiiPushMessageData push_data = new KiiPushMessageData();
		push_data.Put("mode", (int)mode);
		push_data.Put("sub", subject);
		push_data.Put("msg", msg);
		push_data.Put("id", mResource.User.ID);
		push_data.Put("name", mResource.User.name);
		// Optional values are added only when non-empty, so receivers must treat val and valID as
		// possibly absent.
		if(! string.IsNullOrEmpty(other)) push_data.Put("val", other);
		if(! string.IsNullOrEmpty(otherID)) push_data.Put("valID", otherID);

		GCMData gcmData = new GCMData();
		gcmData.Put("msg", msg);

		// The Android part is limited to this app's package, carries only the text and expires
		// after 10 seconds if undelivered.
		GCMMessage gcmMessage = GCMMessage.CreateBuilder()
			.WithRestrictedPackageName(mResource.Instance.scene.AppPackageName)
			.WithTimeToLive(10) // 10 Seconds
			.WithGCMData(gcmData)
			.Build();

		APNSData apnsData = new APNSData();
		apnsData.Put("From", "BEMAGI");

		// The iOS part shows the text as an alert with sound and sets the badge to 1 rather than
		// incrementing it.
		APNSMessage apnsMessage = APNSMessage.CreateBuilder()
			.WithSound("alert")
			.WithBadge(1)
			.WithAlertBody(msg)
			.WithAPNSData(apnsData)
			.Build();

		// The message goes to both development and production environments, so test and release
		// builds both receive it.
		KiiPushMessage message = KiiPushMessage.BuildWith(push_data)
			.WithGCMMessage(gcmMessage)
			.WithAPNSMessage(apnsMessage)
			.SendToDevelopment(true)
			.SendToProduction(true)
			.Build();

		_data.SendMessage(message);
		Debug.Log("SendTopicMessage" + mode);
	}

	public void ResMessage(ModeData.Mode mode, string subject, string msg, bool flag = true, string other = null, string otherID = null) {
		if(_data == null || ! _data.Exists()) return;
		KiiPushMessageData push_data = new KiiPushMessageData();
		push_data.Put("mode", (int)mode);
		push_data.Put("sub", subject);
		// can is 2 when flag is true and 1 otherwise.
		push_data.Put("can", flag == true ? 2 : 1);
		push_data.Put("msg", msg);
		push_data.Put("id", mResource.User.ID);
		push_data.Put("name", mResource.User.name);
		if(! string.IsNullOrEmpty(other)) push_data.Put("val", other);
		if(! string.IsNullOrEmpty(otherID)) push_data.Put("valID", otherID);

		GCMData gcmData = new GCMData();
		gcmData.Put("msg", msg);

		GCMMessage gcmMessage = GCMMessage.CreateBuilder()
			.WithRestrictedPackageName(mResource.Instance.scene.AppPackageName)
			.WithTimeToLive(10) // 10 Seconds
			.WithGCMData(gcmData)
			.Build();

		APNSData apnsData = new APNSData();
		apnsData.Put("From", "BEMAGI");

		APNSMessage apnsMessage = APNSMessage.CreateBuilder()
			.WithSound("alert")
			.WithBadge(1)
			.WithAlertBody(msg)
			.WithAPNSData(apnsData)
			.Build();

		KiiPushMessage message = KiiPushMessage.BuildWith(push_data)
			.WithGCMMessage(gcmMessage)
			.WithAPNSMessage(apnsMessage)
			.SendToDevelopment(true)
			.SendToProduction(true)
			.Build();

		// The callback ignores both the message and any exception, so a failed send is not
		// reported to the caller.
		_data.SendMessage(message, delegate(KiiPushMessage target, System.Exception e0) {               
			return;
		});
		Debug.Log("SendResMessage" + mode);
	}

	public void Save(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save) {
		if(_data != null) {
			mResource.Instance.APICall++;
			_data.Save();
		}
	}

	public void Delete(string bucketName = "") {
		if(_data == null) return;
		mResource.Instance.APICall++;
		_data.Delete();
	}
}
