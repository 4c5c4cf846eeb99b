/*
 * Option settings saved beside the system data: GameDatas.saveSystemDatas writes an OptionDataSets
 * right after systemData in the system file, and loadSystemDatas reads it back or makes a new one
 * when that file is missing. A new set starts at the defaults each part's ResetValue sets, since
 * every constructor calls it. BinaryFormatter restores the saved fields without running these
 * constructors.
 */
using System;

/// <summary>
/// オプション設定一式（GameDatas.optoinData）
/// </summary>
[Serializable]
public class OptionDataSets
{
    /// <summary>
    /// Each part is created here, so a freshly made set has no null part.
    /// </summary>
    public AvgOptionDataSet avgOption = new AvgOptionDataSet();
    public BattleOptionDataSet battleOption = new BattleOptionDataSet();
    public DungeonOptionDataSet dungeonOption = new DungeonOptionDataSet();
    public DefaultDataSet defaultOption = new DefaultDataSet();
}

/// <summary>
/// アドベンチャーパートの設定
/// </summary>
[Serializable]
public class AvgOptionDataSet
{
    public float textSpeeds;
    public float autoModeTime;
    public bool skipModeType;
    public bool skipModeColor;
    public bool skipModeSelect;
    public bool skipModeScene;
    public float windowAlpha;
    public int sceneSkipS;
    public int sceneSkipH;
    public bool sceneSkipT;
    public bool backVoiceEnable;
    public bool VoiceCutEnable;
    public bool MoveActionEnable;

    public AvgOptionDataSet() { ResetValue(); }

    /// <summary>
    /// Public, so one part can be put back to its defaults without touching the other parts or
    /// replacing the object.
    /// </summary>
    public void ResetValue()
    {
        textSpeeds = 0.5f;
        autoModeTime = 2.0f;
        skipModeType = false;
        skipModeColor = true;
        skipModeSelect = false;
        skipModeScene = false;
        windowAlpha = 0.8f;
        sceneSkipS = 0;
        sceneSkipH = 0;
        sceneSkipT = false;
        backVoiceEnable = true;
        VoiceCutEnable = false;
        MoveActionEnable = true;
    }
}

/// <summary>
/// 戦闘パートの設定
/// </summary>
[Serializable]
public class BattleOptionDataSet
{
    public bool clickWait;
    /// <summary>表示の待ち時間（秒）</summary>
    public float batttleSpeed;
    /// <summary>移動にかける時間（秒）</summary>
    public float batttleMoved;
    public bool voice;
    public bool cutIn;
    public bool particle;
    public int script;

    public BattleOptionDataSet() { ResetValue(); }

    public void ResetValue()
    {
        clickWait = false;
        batttleSpeed = 1.0f;
        batttleMoved = 0.5f;
        voice = true;
        cutIn = true;
        particle = true;
        script = 0;
    }
}

/// <summary>
/// ダンジョンパートの設定（まだ項目なし）
/// </summary>
[Serializable]
public class DungeonOptionDataSet
{
}

/// <summary>
/// 共通の設定（確認ダイアログを出すか）
/// </summary>
[Serializable]
public class DefaultDataSet
{
    public bool sleepDialog;
    public bool quitDialog;
    public bool quickSaveDialog;
    public bool quickLoadDialog;

    /// <summary>
    /// Like the other parts, the constructor only calls ResetValue, so a new set and a reset set
    /// hold the same values.
    /// </summary>
    public DefaultDataSet() { ResetValue(); }

    public void ResetValue()
    {
        sleepDialog = true;
        quitDialog = true;
        quickSaveDialog = true;
        quickLoadDialog = true;
    }
}
