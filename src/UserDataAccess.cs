/*
 * Restores the character choice, tutorial string and allowed-mode string from PlayerPrefs, using
 * keys hashed from a flag name plus the current language, and deletes those keys. A saved string
 * that is empty leaves the record's value as it is.
 */
using System.Text;
using KiiCorp.Cloud.Storage;
using UnityEngine;

public partial class UserData {

	public void loadSaveData() {
		if (PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.UseUnit + mResource.Instance.lang.ToString()))) {
			int savedUseChara = PlayerPrefs.GetInt(mUtil.sha256(Setting.Flag.State.UseUnit + mResource.Instance.lang.ToString()));
			// 所有唯一のデータ不足しててもリセット
			if (maxEquipSet > savedUseChara && charaData.Count > savedUseChara) {
				// A saved index is applied only when it is below both the equip set limit and the
				// character count, so it never points past charaData.
				useChara = savedUseChara;
			}
		}

		if (PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.Tutorial + mResource.Instance.lang.ToString()))) {
			string savedTutorial = PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.Tutorial + mResource.Instance.lang.ToString()));
			if (!string.IsNullOrEmpty(savedTutorial)) {
				tutorialData = savedTutorial;
			}
		}

		if (PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.AllowMode + mResource.Instance.lang.ToString()))) {
			string savedAllowMode = PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.AllowMode + mResource.Instance.lang.ToString()));
			if (!string.IsNullOrEmpty(savedAllowMode)) {
				allowMode = savedAllowMode;
			}
		}
	}
	public void deleteSaveData() {
		PlayerPrefs.DeleteKey(mUtil.sha256(Setting.Flag.State.UseUnit + mResource.Instance.lang.ToString()));
		PlayerPrefs.DeleteKey(mUtil.sha256(Setting.Flag.State.Tutorial + mResource.Instance.lang.ToString()));
		PlayerPrefs.DeleteKey(mUtil.sha256(Setting.Flag.State.AllowMode + mResource.Instance.lang.ToString()));
	}
}
