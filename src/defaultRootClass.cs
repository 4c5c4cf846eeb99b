using UnityEngine;

using RootManagers;
using AvgSystem;
using CoreSystem;
/// <summary>
///  ==ROOT==に内在する必要の在るクラス
/// </summary>
public class defaultRootClass : RootManagerEvent {

	/// <summary>
	/// Copies the flow node's options into the scenario control data. An empty first option falls
	/// back to the node's own name as the file. The jump label is kept unless a second option is
	/// given.
	/// </summary>
	public int SetAvgStarter() {
		avgDataControlUser avc = GameDatas.Instance.avgDataUser;
		Debug.Log("controlData.jumpfile= " + avc.jumpfile);
        Debug.Log("controlData.jumplabel= " + avc.jumplabel);
		if(m_option.Length > 0) {
            if(!string.IsNullOrEmpty(m_option[0])) avc.filename = m_option[0]; else avc.filename = m_node.Name;
            if(m_option.Length > 1 && !string.IsNullOrEmpty(m_option[1])) avc.jumplabel = m_option[1];
            avc.onLoaded = GameDatas.isLoaded;
            // A fresh start rewinds the scenario to its first index; after a load the saved index
            // is kept.
            if(!GameDatas.isLoaded)avc.indexNum = 0;
		}
		return 0;
	}
    /// <summary>
    /// Always uses the node name as the file, but only when the node has at least one option.
    /// </summary>
    public int SetAvgStarterName() {
        avgDataControlUser avc = GameDatas.Instance.avgDataUser;
        if(m_option.Length > 0) {
            avc.filename = m_node.Name;
            avc.onLoaded = GameDatas.isLoaded;
            if(!GameDatas.isLoaded)avc.indexNum = 0;
        }
        return 0;
    }

    public int onDgnStarter() {
        return 0;
    }

    public int onBatStarter() {
        return 0;
    }

    public int onTopStarter() {
        return 0;
    }
	/// <summary>
	/// Needs two options; with fewer, nothing is set. The second option must parse as
	/// a float duration.
	/// </summary>
	public int SetMovieStarter() {
		if(m_option.Length > 0 && m_option[0] != string.Empty && !string.IsNullOrEmpty(m_option[1])) {
			moviePlayControl.movieName = m_option[0];
			moviePlayControl.duration = float.Parse(m_option[1]);
		}
		return 0;
	}
	/// <summary>
	/// Needs two options, image and duration; the third, the sound, may be left out. With fewer,
	/// nothing is set.
	/// </summary>
	public int SetSplashSceneStarter() {
		if(m_option.Length > 0 && m_option[0] != string.Empty && !string.IsNullOrEmpty(m_option[1])) {
			SplashSceneControl.imageFile = m_option[0];
			SplashSceneControl.duration = float.Parse(m_option[1]);
			SplashSceneControl.soundFile = m_option[2];
		}
		return 0;
	}
}
