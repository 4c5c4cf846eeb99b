/*
 * Serializable settings shared across users: screen mode, current user slot, flags, debug level
 * and system info strings. The constructor sets the defaults. After deserialization,
 * defaultScreenSet is recreated if the saved data had none. GetSaveTarget maps the current user
 * number onto n save slots.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

using AvgSystem;

[Serializable]
public class systemDataSet {
	public bool			fullScreen;
	public int			currentUserNo;
	public string		currentUserName;
	public int			newUserNo;
	public int			currentUserPage;

	public avgDataControlSystem avgDataControl;
	public int[] Flags;

	public int				debugLevel;
	public string			systemInfo;
	public string			systemInfo2;

    public DefaultScreenSet defaultScreenSet;

    public systemDataSet() {
		fullScreen = false;
		currentUserNo = 1;
		currentUserName = string.Empty;
		newUserNo = -1;
		currentUserPage = 0;
		avgDataControl = new avgDataControlSystem();
		debugLevel = 0;
		Flags = new int[100];
		defaultScreenSet = new DefaultScreenSet();
		systemInfo = string.Empty;
		systemInfo2 = string.Empty;
	}
	[OnDeserialized()]
	internal void OnDeserializingMethod(StreamingContext context) {
		defaultScreenSet = defaultScreenSet ?? new DefaultScreenSet(); 
	}

	public int GetSaveTarget(int n) {
		if(currentUserNo > 0) {
			// This wraps the user number into 1..n. For example, with n = 3, user 4 gives (4 - 1)
			// % 3 + 1 = 1 and user 3 gives 3. A user number of 0 or less yields 0.
			return (currentUserNo - 1) % n + 1;
		}
		return 0;
	}
	public void SetSystemInfo() {
		Resolution current = Screen.currentResolution;
		systemInfo2 = string.Format("Version {0} {1} {2} {3}/{4}MB {5}x{6}@{7}Hz",
				GameDatas.Instance.systemVersion,
				SystemInfo.operatingSystem,
				SystemInfo.graphicsDeviceType,
				SystemInfo.graphicsDeviceName,
				SystemInfo.graphicsMemorySize,
				current.width,
				current.height,
				current.refreshRate
			);
		// systemInfo2 is rebuilt on every call, but systemInfo is filled only while it is empty,
		// so it keeps the first value recorded.
		if( string.IsNullOrEmpty(systemInfo) ) systemInfo = systemInfo2; 
	}

}
