/*
 * Keeps the overworld map state that goes into a save: one MapBaseDataSet per base in mapBase, the
 * selected base, the event-battle BGM, and a per-turn record of bases the player has already
 * fought at. The terrain table geographData is not saved and is reread from binary tables. Bases
 * are first filled from the table by InitRead or ResetMapBaseReadData, and RestorData must run
 * after loading a save so terrain is back and fixed fields are refreshed. SetMapBase prepares a
 * mission and places enemy divisions on bases. UpdateCrops and the SetEnamyToBase overloads keep
 * each base's corps slots in step with division positions, and SetPlayerToEnamyBase changes
 * ownership after a battle. Every side test goes through IsSide.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataSet
{
    /// <summary>
    /// 地上マップの状態（拠点の支配と駐留、地形、今回の選択）。セーブに入る
    /// </summary>
    /// <remarks>
    /// FieldMapDataSet（つかってない）の後継。拠点のidは mapBase のインデックスと同じ。
    /// side は DivisionData.dominions と同じ向き：0がプレイヤー側、1が敵側。
    /// </remarks>
    [Serializable]
    public class FieldMapSaveSet
    {
        /// <summary>
        /// 土地データリスト(政治的支配領域や参照している都市)
        /// </summary>
        public List<MapBaseDataSet> mapBase;

        /// <summary>
        /// 地形データリスト(ダメージ率や回避率)。表なのでセーブせず、読み直す
        /// </summary>
        [NonSerialized]
        public List<GeographDataSet> geographData;

        /// <summary>選んでいる拠点のid（-1は未選択）</summary>
        public int selectID;
        /// <summary>イベント戦闘のBGM（空なら既定）</summary>
        public string selectBgm;

        /// <summary>このターンにプレイヤーが戦った拠点のid</summary>
        List<int> _attackMap;
        /// <summary>
        /// The getter assigns a new list whenever _attackMap is null, so every use of attackMap
        /// sees a list even if the field was left null.
        /// </summary>
        List<int> attackMap { get { return _attackMap = _attackMap ?? new List<int>(); } }

        /// <summary>
        /// selectID starts at -1 (no base selected) and selectBgm starts empty. geographData starts
        /// as an empty list, but it is skipped by serialization.
        /// </summary>
        public FieldMapSaveSet()
        {
            mapBase = new List<MapBaseDataSet>();
            geographData = new List<GeographDataSet>();
            selectID = -1;
            selectBgm = string.Empty;
            _attackMap = new List<int>();
        }

        /// <summary>
        /// 土地データと地形データをバイナリから読み込んで初期化するメソッド
        /// </summary>
        public void InitRead()
        {
            // Replaces both lists wholesale with the table contents, which drops any saved
            // dominion or garrison.
            mapBase = BinaryLoad.ReadDataSet<MapBaseDataSet>();
            geographData = BinaryLoad.ReadDataSet<GeographDataSet>();
        }

        /// <summary>
        /// ロード後：地形を読み直し、拠点の固定値を表で更新する（支配と駐留はそのまま）
        /// </summary>
        public void RestorData()
        {
            // Terrain has to be reread here because geographData is NonSerialized. Until this runs
            // after a load, GetGeographData returns null.
            geographData = BinaryLoad.ReadDataSet<GeographDataSet>();
            List<MapBaseDataSet> table = BinaryLoad.ReadDataSet<MapBaseDataSet>();
            foreach (MapBaseDataSet map in mapBase) {
                // Saved bases are matched to table rows by id, not by position. A saved base with
                // no row keeps its saved values, and a table row with no saved base is not added.
                MapBaseDataSet d = table.Find(a => a.id == map.id);
                if (d != null) map.UpdateSet(d);
            }
        }

        /// <summary>新規ゲーム：拠点を表の初期状態に戻す</summary>
        public void ResetMapBaseReadData()
        {
            // Resets the bases and the per-turn battle record but leaves geographData as it is.
            mapBase = BinaryLoad.ReadDataSet<MapBaseDataSet>();
            attackMap.Clear();
        }

        /// <summary>
        /// Linear search by id. It returns null when no base has the id and the first match when
        /// ids repeat.
        /// </summary>
        public MapBaseDataSet GetMapBase(int id)
        {
            return mapBase.Find(a => a.id == id);
        }

        /// <summary>拠点idの地形（昼夜込み）。なければnull</summary>
        public GeographDataSet GetGeographData(int id)
        {
            MapBaseDataSet map = GetMapBase(id);
            // Two lookups: the base's geograph field is used as an id into geographData. The
            // result is null if the base is missing, geographData is null, or no terrain has that
            // id.
            return (map != null && geographData != null) ? geographData.Find(a => a.id == map.geograph) : null;
        }

        bool IsSide(MapBaseDataSet map, int side)
        {
            // Side 0 means dominion equals the Player value exactly. Any other side value means
            // dominion is above Player, so a dominion below Player belongs to neither side.
            return side == 0 ? map.dominion == (int)AreaData.Dominion.Player : map.dominion > (int)AreaData.Dominion.Player;
        }

        /// <summary>sideの拠点数を種類（MapBaseDataSet.typeNames）ごとに</summary>
        public int[] GetMapBaseCount(int side)
        {
            // One counter per base type 0 to 3. Types outside that range are skipped rather than
            // throwing. Example: player bases of types 0, 0 and 2 give {2, 0, 1, 0}.
            int[] count = new int[4];
            foreach (MapBaseDataSet map in mapBase) {
                if (IsSide(map, side) && map.type >= 0 && map.type < count.Length) count[map.type]++;
            }
            return count;
        }

        /// <summary>sideの、種類typeの拠点数</summary>
        public int GetMapBaseCount(int side, int type)
        {
            // Unlike the array overload, this accepts any type value, including ones outside 0 to
            // 3.
            return mapBase.Count(a => IsSide(a, side) && a.type == type);
        }

        /// <summary>sideの、種類typeの拠点の資源合計</summary>
        public int GetMapBaseValueCount(int side, int type)
        {
            // Adds every entry of each matching base's material array. Example: bases with
            // {3,0,2,1} and {1,1,0,0} give 8.
            return mapBase.Where(a => IsSide(a, side) && a.type == type).Sum(a => a.material.Sum());
        }

        /// <summary>
        /// 0:プレイヤーの拠点 1:敵の拠点 2:中立の拠点 3:全拠点
        /// </summary>
        public int[] GetMapBaseOverrideCount()
        {
            // Index 3 counts every base, so count[0] + count[1] + count[2] always equals count[3].
            // A base that fails both IsSide tests lands in index 2.
            int[] count = new int[4];
            foreach (MapBaseDataSet map in mapBase) {
                if (IsSide(map, 0)) count[0]++;
                else if (IsSide(map, 1)) count[1]++;
                else count[2]++;
                count[3]++;
            }
            return count;
        }

        /// <summary>プレイヤーの拠点の採掘量（素材4種）の合計</summary>
        public List<int> GetMapBaseOverrideMaterial()
        {
            // Starts from four zeros. The loop stops at the shorter of the two lengths, so a short
            // material array adds fewer slots and extra entries are ignored. Example: {2,1,0,4}
            // plus {1,1,1,1} gives {3,2,1,5}.
            List<int> ret = HDDataSetDef.SetInitialize(4, 0);
            foreach (MapBaseDataSet map in mapBase) {
                if (!IsSide(map, 0)) continue;
                for (int i = 0; i < ret.Count && i < map.material.Length; i++) ret[i] += map.material[i];
            }
            return ret;
        }

        /// <summary>全拠点の支配をdominionにする</summary>
        public void SetMapBaseOverrideMapBase(int dominion)
        {
            // Applies to every base with no side check, including headquarters.
            foreach (MapBaseDataSet map in mapBase) map.dominion = dominion;
        }

        /// <summary>
        /// ミッション開始：ミッションのマップ（MissionMapDataSet の表 mapdataset）で拠点を上書きし（overrideMap のとき）、
        /// 敵師団を表「mapdataset_難易度」（DivisionDataSet）から作り、拠点の corps に書かれた師団をその拠点に置く
        /// </summary>
        public void SetMapBase(string mapdataset, int difficulty, bool overrideMap, List<DivisionData> enemy)
        {
            // Mission map rows are applied by id. Rows whose id has no base are skipped, and bases
            // with no row keep their current data.
            if (overrideMap) {
                List<MissionMapDataSet> maps = BinaryLoad.ReadDataSet<MissionMapDataSet>(mapdataset);
                foreach (MissionMapDataSet m in maps) {
                    MapBaseDataSet map = GetMapBase(m.id);
                    if (map != null) map.Set(m);
                }
            }
            // The division table name is mapdataset, an underscore, then the difficulty number;
            // for example "X" with difficulty 3 reads "X_3". If the read gives null, enemy is left
            // untouched rather than cleared.
            List<DivisionDataSet> ds = BinaryLoad.ReadDataSet<DivisionDataSet>(mapdataset + "_" + difficulty);
            if (ds != null) {
                enemy.Clear();
                foreach (DivisionDataSet d in ds) enemy.Add(new DivisionData(d));
            }
            // 駐留（corps）に書かれた師団は、その拠点から出撃する
            foreach (MapBaseDataSet map in mapBase) {
                foreach (int c in map.corps) {
                    // CO_EMPTY slots and indexes with no matching division are ignored. If one
                    // division index appears on several bases, the last base in list order sets
                    // its position.
                    DivisionData d = (c == CorpsUtility.CO_EMPTY) ? null : enemy.Find(a => a.index == c);
                    if (d != null) d.position = map.id;
                }
            }
            // A new mission starts with no bases marked as fought.
            attackMap.Clear();
        }

        /// <summary>ターン開始：駐留を敵師団の位置から作り直す</summary>
        public void InitStartToBase()
        {
            UpdateCrops(GameDatas.Instance.userData.Divisions.enemy);
        }

        /// <summary>イベント戦闘のターン開始：待機中の敵も含めて駐留を作り直す</summary>
        public void InitStartToBaseEvent()
        {
            UpdateCrops(GameDatas.Instance.userData.Divisions.enemy, 1);
        }

        /// <summary>
        /// 駐留を作り直す。出撃中（position が -1 より大きい）で生き残っている敵師団を、その拠点に置く。
        /// mode 0 は敗走中（待機2）の師団を除く、mode 1（イベント戦闘）は全部
        /// </summary>
        public void UpdateCrops(List<DivisionData> enemy, int mode = 0)
        {
            // Every base is reset before any division is added. Doing it the other way round would
            // undo the additions.
            foreach (MapBaseDataSet map in mapBase) map.ResetCrops();
            foreach (DivisionData d in enemy) {
                // A negative position means the division is not deployed. A fully dead division is
                // never placed.
                if (d.position < 0 || d.CheckAllDeath()) continue;
                // Only mode 0 skips divisions for which GetStandby(2) is true; any other mode
                // value keeps them.
                if (mode == 0 && d.GetStandby(2)) continue;
                MapBaseDataSet map = GetMapBase(d.position);
                // A position that names no base drops the division silently.
                if (map != null) map.AddCrops(d.index);
            }
        }

        /// <summary>敵師団を出撃中の拠点に置き、残ったプレイヤーの拠点数を返す（0なら全拠点を失った）</summary>
        public int SetEnamyToBaseDivision(List<DivisionData> enemy)
        {
            // Unlike UpdateCrops, this neither resets the bases first nor skips standby divisions.
            // It only adds living, deployed divisions.
            foreach (DivisionData d in enemy) {
                if (d.position > -1 && !d.CheckAllDeath()) SetEnamyToBase(d);
            }
            // The count is taken after the placements, but placing divisions here does not change
            // any dominion.
            return GetMapBaseOverrideCount()[0];
        }

        /// <summary>
        /// 敵師団dを拠点に置く。moveなら、本拠地以外のプレイヤーの拠点（なければ本拠地）へ攻め込む
        /// </summary>
        public void SetEnamyToBase(DivisionData d, bool move)
        {
            // The target is the first player base that is not a headquarters, or the first player
            // base of any kind if none qualifies. This follows the order of mapBase.
            if (move && d.position > -1 && !d.CheckAllDeath()) {
                MapBaseDataSet to = mapBase.Find(a => IsSide(a, 0) && !a.head) ?? mapBase.Find(a => IsSide(a, 0));
                // If the target is already the division's base, nothing moves. Otherwise its index
                // is cleared from every base before the position changes, so it does not stay
                // listed at the old base.
                if (to != null && to.id != d.position) {
                    RemoveCrops(d.index);
                    d.position = to.id;
                }
            }
            // Runs whether or not a move happened, and adds the division at its current position.
            SetEnamyToBase(d);
        }

        /// <summary>敵師団dをその拠点に置く（全滅していれば外す）</summary>
        public void SetEnamyToBase(DivisionData d)
        {
            // A dead division is removed from every base even if its position names no base. A
            // living one with an unknown position is left unplaced.
            MapBaseDataSet map = GetMapBase(d.position);
            if (d.CheckAllDeath()) {
                RemoveCrops(d.index);
            } else if (map != null) {
                map.AddCrops(d.index);
            }
        }

        /// <summary>
        /// Scans every slot of every base and empties each match, so duplicate entries are cleared
        /// too.
        /// </summary>
        void RemoveCrops(int index)
        {
            foreach (MapBaseDataSet map in mapBase) {
                for (int i = 0; i < map.corps.Length; i++) {
                    if (map.corps[i] == index) map.corps[i] = CorpsUtility.CO_EMPTY;
                }
            }
        }

        /// <summary>
        /// 戦闘後の拠点：勝って敵がいなくなればプレイヤーの拠点に、守りで負ければ敵の拠点になる。戦った拠点は記録する
        /// </summary>
        public void SetPlayerToEnamyBase(GameData.BattleSettingData bp)
        {
            // When bp.mapBase names no base, the fallback uses the position of the enemy at list
            // position bp.battling[1]. This is an index into the enemy list, not the division's
            // index field.
            MapBaseDataSet map = GetMapBase(bp.mapBase);
            if (map == null) {
                List<DivisionData> enemy = GameDatas.Instance.userData.Divisions.enemy;
                // An out-of-range enemy index returns before anything is recorded in attackMap.
                if (bp.battling[1] < 0 || bp.battling[1] >= enemy.Count) return;
                map = GetMapBase(enemy[bp.battling[1]].position);
                if (map == null) return;
            }
            // Each base is recorded once per turn, and the record makes IsPlayerAttack refuse that
            // base.
            if (!attackMap.Contains(map.id)) attackMap.Add(map.id);
            // A negative result[0] is a win (see ENUMRESULT0). Ownership changes only if the base
            // also reports no remaining enemies. A win with enemies left changes nothing.
            if (bp.result[0] < 0 && map.CheckEnemyDeathEventBattle()) {
                map.dominion = (int)AreaData.Dominion.Player;
            } else if (bp.result[0] > 0 && bp.result[1] == 1) {
                map.dominion = (int)AreaData.Dominion.Player + 1;
            }
        }

        /// <summary>エンカウント：プレイヤーの拠点にいる敵師団ごとの {敵のindex, 地形}</summary>
        public List<int[]> GetEnamyToBaseActiveMach()
        {
            // Only player bases are scanned. Each entry is {division index, the base's geograph
            // id}. Dead divisions and those whose CheckActive is false are left out. A division
            // listed on two bases appears twice.
            List<int[]> ret = new List<int[]>();
            List<DivisionData> enemy = GameDatas.Instance.userData.Divisions.enemy;
            foreach (MapBaseDataSet map in mapBase) {
                if (!IsSide(map, 0)) continue;
                foreach (int c in map.corps) {
                    if (c == CorpsUtility.CO_EMPTY) continue;
                    DivisionData d = enemy.Find(a => a.index == c);
                    if (d != null && !d.CheckAllDeath() && d.CheckActive) ret.Add(new int[] { c, map.geograph });
                }
            }
            return ret;
        }

        /// <summary>プレイヤーがこの拠点で戦えるか（自分の拠点は敵がいるときだけ、1ターンに1回）</summary>
        public bool IsPlayerAttack(MapBaseDataSet map)
        {
            // Null bases and bases already fought this turn are always refused.
            if (map == null || attackMap.Contains(map.id)) return false;
            // Enemy and neutral bases are always allowed; a player base is allowed only when
            // IsDominionToEnamy is true.
            return !IsSide(map, 0) || map.IsDominionToEnamy();
        }

        public void ClearAttackMap()
        {
            // Besides this call, the record is also cleared by SetMapBase and
            // ResetMapBaseReadData.
            attackMap.Clear();
        }

        /// <summary>プレイヤーの本拠地に敵がいるか</summary>
        public bool IsEnamyToBaseHq()
        {
            // True if any headquarters owned by the player reports IsDominionToEnamy.
            return mapBase.Exists(a => a.head && IsSide(a, 0) && a.IsDominionToEnamy());
        }

        /// <summary>全拠点で、行動できる敵が残っていないか</summary>
        public bool CheckEnemyDeathEventBattle()
        {
            // TrueForAll returns true on an empty list, so a map with no bases counts as cleared.
            return mapBase.TrueForAll(a => a.CheckEnemyDeathEventBattle());
        }
    }
}
