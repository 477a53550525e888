/*
 * Static factories that wrap a Kii Cloud bucket or topic with its name and a SaveLevel. In the
 * bucket and object wrappers, Save, SaveAndKeep and SaveAndLocalKeep always reach the server,
 * while other levels prefer cached data.
 */
using KiiCorp.Cloud.Storage;

public class KiiWrapper
{
	KiiUser _data;

	public enum SaveLevel { Save, UnSave, SaveAndKeep, UnSaveAndKeep, UnSaveAndFileSave,SaveAndLocalKeep,UnSaveAndLocalKeep, None };

	public static KiiWrapperBucket Bucket(string name, SaveLevel level = SaveLevel.Save)
	{
		return new KiiWrapperBucket(Kii.Bucket(name), name, level);
	}

	/**
	 * 指定したトピックオブジェクトを返却する。
	 * @param name トピック名称
	 */
	public static KiiWrapperTopic Topic(string name, SaveLevel level = SaveLevel.Save) {
		return new KiiWrapperTopic(Kii.Topic(name), name, level);
	}

}
