using System.Reflection;
using UnityEngine;
using AvgSystem;

/// <summary>
/// Base of the event classes that the node runner and the scenario player call by name: the name
/// picks a public instance method of the derived class, which returns the int result.
/// </summary>
public class coreEventClassBase : DataSet.HDDataSetDef {
	public enum EventType {
		Pre,
		Post,
		Select,
		Load,
		Init,
		Scene,
		End,
	}

	public int callFunction(string name, object[] arg) {
		return callFunction(name, arg, null);
	}

	public virtual int callFunction(string name, object[] arg, object[] option) {
		return execFunction(name, option);
	}

	/// <summary>
	/// Calls the public method called name whose parameter count matches option (none when null);
	/// a method that is missing or does not return int gives -1.
	/// </summary>
	protected int execFunction(string name, object[] option) {
		int count = option == null ? 0 : option.Length;
		foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)) {
			if (m.Name == name && m.GetParameters().Length == count) {
				object ret = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, option, null);
				return ret is int ? (int)ret : -1;
			}
		}
		if (!string.IsNullOrEmpty(name)) {
			Debug.Log("execFunction: no method " + name);
		}
		return -1;
	}

	protected userDataSet _userData {
		get { return GameDatas.Instance.userData; }
	}

	protected systemDataSet _systemData {
		get { return GameDatas.Instance.systemData; }
	}

	protected avgDataControlUser _avgDataUser {
		get { return GameDatas.Instance.avgDataUser; }
	}
}
