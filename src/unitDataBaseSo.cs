using UnityEngine;

/// <summary>
/// ユニットの設定ファイル
/// ./scripに存在するとScriptableObject
/// 生成できる
/// Resourcesフォルダー内にあると読み込み可能
/// </summary>
public class unitDataBaseSo : ScriptableObject {

}
