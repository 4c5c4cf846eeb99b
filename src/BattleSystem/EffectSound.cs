using UnityEngine;

namespace BattleSystem
{
	/// <summary>
	/// Effect sound.
	/// 攻撃SE設定
	/// </summary>
	public class EffectSound
	{
		/// <summary>
		/// Sets the effect sound.
		/// </summary>
		/// <returns>The effect sound.</returns>
		/// <param name="eff">Eff.</param>
		public static string SetEffectSound(int eff)
		{
			// Several effect numbers share one clip, and any number not listed falls to the
			// default clip.
			switch(eff){
				//未設定
			case 000:return "SE0463_generalmagic_se.27min";
				//通常
			case 002:return "SE0444_generalmagic_se.08";
				//爆発206
			case 007:return "SE0178_bomb11";
				//爆発00
			case 009:return "SE0175_bomb08";
				//雷小
			case 010:return "SE0169_bomb02";
				//光
			case 013:return "SE0344_light.magic10";
				//パンチFX
			case 014:return "SE0107_knuckle_air11";
			// 14 and 15 are two punch effects with separate clips.
			case 015:return "SE0108_knuckle_air12";
				//剣08
			case 017:return "SE0086_damagehit.spear09";
				//銃
			case 020:return "SE0142_handgun.shoot10";
				//剣11
			case 021:return "SE0089_damagehit.spear12";
				//ブースト1
			case 022:return "SE0185_bomb18";
				//魔法4
			case 023:return "SE0440_generalmagic_se.04";
			// 24 uses the gravity clip.
			case 024:return "SE0371_gravity.magic03";
				//魔法6
			case 025:return "SE0441_generalmagic_se.05";
				//魔法1
			case 027:return "SE0439_generalmagic_se.03";
				//剣15
			case 029:return "SE0093_damagehit.spear16";
				//風7
			case 033:return "SE0321_wind.magic06";
				//風7
			case 034:return "SE0321_wind.magic06";
				//雷8
			case 036:return "SE0329_thunder.magic07";
				//火3
			case 043:return "SE0317_wind.magic02";
				//斬02
			case 045:return "SE0396_reinforcemagic.03";
				//槍03
			case 050:return "SE0083_damagehit.spear06";
				//槍00
			case 051:return "SE0079_damagehit.spear02";
				//槍05(2)
			case 052:return "SE0082_damagehit.spear05";
				//槍05(3)
			case 053:return "SE0082_damagehit.spear05";
				//パンチ03
			case 055:return "SE0101_knuckle_air05";
				//魔法21
			case 057:return "SE0459_generalmagic_se.23";
				//槍10
			case 058:return "SE0086_damagehit.spear09";
				//槍08
			case 059:return "SE0084_damagehit.spear07";
				//爆発10
			case 061:return "SE0191_bomb24";
				//火10
			case 062:return "SE0291_fire.magic10";
				//火11
			case 063:return "SE0291_fire.magic10";
				//槍13
			case 065:return "SE0091_damagehit.spear14";
				//地象03
			case 100:return "SE0364_quake.magic01";
				//火03
			case 105:return "SE0282_fire.magic01";
				//波03
			case 142:return "SE0610_flowingcup.09";
				//ビーム03
			case 147:return "SE0332_thunder.magic10";
				//通常
			case 152:return "SE0444_generalmagic_se.08";
				//波04
			case 158:return "SE0320_wind.magic05";
				//爆発18
			case 162:return "SE0184_bomb17";
				//爆発03
			case 164:return "SE0168_bomb01";
				//銃ヒット
			case 165:return "SE0162_gunhit01";
				//通常
			case 167:return "SE0444_generalmagic_se.08";
				//通常
			case 171:return "SE0444_generalmagic_se.08";
				//雷9
			case 173:return "SE0329_thunder.magic07";
				//強化03
			case 174:return "SE0323_thunder.magic01";
				//死亡時
			case 175:return "SE0094_deaddamage.01";
				//鬱 03mini
			case 177:return "SE0297_water.magic03";
				//爆発09
			case 201:return "SE0177_bomb10";
				//矢降下03
			case 202:return "SE0111_arrow_releasehit";
				//光10
			case 206:return "SE0337_light.magic03";
				//通常
			case 207:return "SE0444_generalmagic_se.08";
				//爆発13
			case 208:return "SE0177_bomb10";
				//爆発03
			case 209:return "SE0169_bomb02";
				//回復06
			case 210:return "SE0357_life.magic02";
				//回復08
			case 211:return "SE0357_life.magic02";
				//爆発12
			case 212:return "SE0177_bomb10";
				//火03
			case 214:return "SE0284_fire.magic03";
				//氷09
			case 221:return "SE0306_ice.magic09";
				//火03
			case 222:return "SE0291_fire.magic10";
				//火02
			case 225:return "SE0283_fire.magic02";
				//汗
			case 227:return "SE0464_generalmagic_se.28";
				//闇瞬
			case 228:return "SE0095_damage4eye";
				//ヒットFX
			case 233:return "SE0197_tentacle.armhit01";
				//汗？
			case 235:return "SE0445_generalmagic_se.09";
				//銃04
			case 236:return "SE0067_armshoot_picks01";
				//銃04-2
			case 237:return "SE0067_armshoot_picks01";
				//強制送還
			case 241:return "SE0346_dark.magic02";
				//光16
			case 246:return "SE0334_thunder.magic12";
				//火02-2
			case 247:return "SE0283_fire.magic02_2";
				//魔法1
			case 248:return "SE0439_generalmagic_se.03";
				//銃07
			case 249:return "SE0139_handgun.shoot07";
				//爆発18
			case 250:return "SE0185_bomb18";
				//雷下
			case 251:return "SE0329_thunder.magic07";
				//火10
			case 252:return "SE0291_fire.magic10";
				//爆発03
			case 253:return "SE0168_bomb01";
				//銃16
			case 255:return "SE0165_gunhit04";
				//強制送還
			case 256:return "SE0346_dark.magic02";
				//爆発09
			case 260:return "SE0170_bomb03";
				//爆発15
			case 261:return "SE0187_bomb20";
				//雷5
			case 262:return "SE0327_thunder.magic05";
				//爆発13
			case 263:return "SE0183_bomb16";
				//爆発08
			case 264:return "SE0175_bomb08";
				//銃16
			case 265:return "SE0165_gunhit04";
				//爆発08
			case 266:return "SE0175_bomb08";
				//雷8
			case 267:return "SE0329_thunder.magic07";
				//土踏み01
			case 268:return "SE0194_rubblestep01";
				//土踏み01
			case 269:return "SE0194_rubblestep01";
				//爆発08
			case 270:return "SE0179_bomb12";
				//00用
			default:return "SE0003_explosion_minimum";
			}
		}
		
		/// <summary>
		/// Gets the efect offset.
		/// </summary>
		/// <returns>The efect offset.</returns>
		/// <param name="eff">Effect</param>
		public static Vector3 GetEfectOffset(int eff)
		{
			switch(eff){
			// Only effect 27 is shifted, 1.2 units down; every other effect plays at its anchor.
			case 027:return new Vector3(0,-1.2f,0);
			default:return Vector3.zero;
			}
		}
	}
}
