using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RootManagers;
using AvgSystem;

/// <summary>
/// Save and load of the user's game. Each slot is a file under persistentDataPath holding two
/// BinaryFormatter images, the slot's summary and then the game's state, and beside it the
/// thumbnail's bytes. Slot 0 is the quick save, 1..100 the pages' slots, 101..110 the autosaves.
/// The system file holds what every slot shares: the system data, then the options.
/// </summary>
public partial class GameDatas {
	const int SAVESLOTS = 111;

	SaveLoadAttach[] m_savedataList;

	/// <summary>
	/// The summary of every slot, null where the slot is empty; filled by saveloadUserCheckAll.
	/// </summary>
	public SaveLoadAttach[] savedataList {
		get {
			if (m_savedataList == null) {
				m_savedataList = new SaveLoadAttach[SAVESLOTS];
			}
			return m_savedataList;
		}
	}

	/// <summary>
	/// What a slot file holds after its summary.
	/// </summary>
	[Serializable]
	class UserSaveData {
		public userDataSet userData;
		public RootManagerSaveSet rootManagerSave;
		public avgDataControlUser avgDataUser;
	}

	static string SaveFile(int n) {
		return Path.Combine(Application.persistentDataPath, "user" + n.ToString("000") + ".sav");
	}

	static string ImageFile(int n) {
		return Path.Combine(Application.persistentDataPath, "user" + n.ToString("000") + ".png.bytes");
	}

	static string SystemFile {
		get { return Path.Combine(Application.persistentDataPath, "system.sav"); }
	}

	/// <summary>
	/// Reads the summary of every slot.
	/// </summary>
	public void saveloadUserCheckAll() {
		for (int i = 0; i < SAVESLOTS; i++) {
			saveloadUserCheckAdd(i);
		}
	}

	/// <summary>
	/// Reads the summary and thumbnail of slot n into savedataList (null when there is no file).
	/// </summary>
	public void saveloadUserCheckAdd(int n) {
		savedataList[n] = null;
		if (!File.Exists(SaveFile(n))) {
			return;
		}
		SaveLoadAttach a = new SaveLoadAttach();
		using (FileStream fs = File.OpenRead(SaveFile(n))) {
			a.datas = (userSavedataAttach)new BinaryFormatter().Deserialize(fs);
		}
		a.image = File.Exists(ImageFile(n)) ? File.ReadAllBytes(ImageFile(n)) : null;
		savedataList[n] = a;
	}

	/// <summary>
	/// Saves the game to slot n with the screen shot as its thumbnail (none when shot is null).
	/// </summary>
	public void saveUserDatas(int n, Texture2D shot) {
		writeUserDatas(n, shot != null ? shot.EncodeToPNG() : null);
	}

	/// <summary>
	/// Autosave: saves to slot n with the thumbnail read from the resource named by imageFile
	/// ("name.jpg.bytes" is the resource "name.jpg"), then refreshes the slot list and the system
	/// data.
	/// </summary>
	public void saveUserDatasCall(int n, string imageFile) {
		TextAsset image = Resources.Load<TextAsset>(Path.GetFileNameWithoutExtension(imageFile));
		writeUserDatas(n, image != null ? image.bytes : null);
		saveloadUserCheckAdd(n);
		saveSystemDatas();
	}

	void writeUserDatas(int n, byte[] image) {
		userSavedataAttach head = new userSavedataAttach();
		head.setData(this, false);
		UserSaveData data = new UserSaveData();
		data.userData = userData;
		data.rootManagerSave = rootManagerSave;
		data.avgDataUser = avgDataUser;
		using (FileStream fs = File.Create(SaveFile(n))) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(fs, head);
			bf.Serialize(fs, data);
		}
		if (image != null) {
			File.WriteAllBytes(ImageFile(n), image);
		} else if (File.Exists(ImageFile(n))) {
			File.Delete(ImageFile(n));
		}
		// The slot just written is marked new, and a page slot becomes the one the list opens at.
		systemData.newUserNo = n;
		if (n > 0 && n <= 100) {
			systemData.currentUserNo = n;
		}
		Debug.Log("saveUserDatas(" + n + ")= " + head.name);
	}

	/// <summary>
	/// Removes slot n's files.
	/// </summary>
	public void deleteSaveUserDatas(int n) {
		File.Delete(SaveFile(n));
		File.Delete(ImageFile(n));
		if (systemData.newUserNo == n) {
			systemData.newUserNo = -1;
		}
	}

	/// <summary>
	/// Writes the system data (settings and flags shared by every slot), then the options.
	/// </summary>
	public void saveSystemDatas() {
		using (FileStream fs = File.Create(SystemFile)) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(fs, systemData);
			bf.Serialize(fs, optoinData);
		}
	}

	/// <summary>
	/// Reads back the system data and the options saveSystemDatas wrote, or new ones when there is
	/// none.
	/// </summary>
	public void loadSystemDatas() {
		systemData = new systemDataSet();
		optoinData = new OptionDataSets();
		if (!File.Exists(SystemFile)) {
			return;
		}
		using (FileStream fs = File.OpenRead(SystemFile)) {
			BinaryFormatter bf = new BinaryFormatter();
			systemData = (systemDataSet)bf.Deserialize(fs);
			optoinData = (OptionDataSets)bf.Deserialize(fs);
		}
	}

	/// <summary>
	/// Loads slot n: the saved state replaces the current one, isLoaded is set and the saved node
	/// starts again (its scene loads without running its Pre events a second time).
	/// </summary>
	public void loadProcess(int n) {
		if (!File.Exists(SaveFile(n))) {
			Debug.Log("loadProcess(" + n + "): no save");
			return;
		}
		userSavedataAttach head;
		UserSaveData data;
		using (FileStream fs = File.OpenRead(SaveFile(n))) {
			BinaryFormatter bf = new BinaryFormatter();
			head = (userSavedataAttach)bf.Deserialize(fs);
			data = (UserSaveData)bf.Deserialize(fs);
		}
		userData = data.userData;
		rootManagerSave = data.rootManagerSave;
		avgDataUser = data.avgDataUser;
		userData.OnExternalLoad(this);
		userData.OnRestor();
		gamePlayTimes = head.playTime;
		startPlayTimes = DateTime.Now;
		if (n > 0 && n <= 100) {
			systemData.currentUserNo = n;
		}
		isLoaded = true;
		Debug.Log("loadProcess(" + n + ")= " + head.name + " " + rootManagerSave.currentNode.file + "(" + rootManagerSave.currentNode.id + ")");
		RootManager.startRootNode();
	}
}
