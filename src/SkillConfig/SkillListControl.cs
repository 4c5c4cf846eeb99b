/*
 * Builds a registry of skill classes by scanning every loaded assembly for types that carry
 * SkillClassSetupAttribute. For each one it keeps a Type and one template instance, in two
 * parallel lists. Lookups by full type name, skill id or skill name walk these lists and return a
 * fresh instance rather than the template. The overloads with division and unit arguments then
 * pass those arguments to setBase on the new instance. Only getClassAllInstance hands out the
 * templates themselves.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

namespace SkillConfig
{
	/// <summary>
	/// スキルリストコントロールクラス<br>
	///   このクラスでスキルクラスのリスト化を行い<br>
	///   使用している戦術からスキルの効果を引き出せるように<br>
	///   検索を行うクラス
	/// </summary>
	[Serializable]
	public class SkillListControl
	{
		
		/// <summary>
		/// datas and sbdatas are parallel: index i of each describes the same class, which
		/// getClassFindId and getClassFindName rely on.
		/// </summary>
		[NonSerialized]
		private List<Type> datas;
		[NonSerialized]
		private List<SkillBase> sbdatas;
		
		public SkillListControl()
		{
			datas   = new List<Type>();
			sbdatas = new List<SkillBase>();
			SetClassData();
		}
		public int listCount
		{
			get
			{
				return datas.Count;
			}
		}
		public void SetClassData()
		{
			// 現在実行中のAppDomainに登録されたAssembly型の配列を取得して、その分ループ
			foreach(var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				// 各Assembly型ごとに、それが含む型を返却して、その分ループ
				foreach(var t in asm.GetTypes())
				{
					// 取得したType型にSkillClassSetupAttribute属性が適用されていなければ次へ
					if(t.GetCustomAttributes(typeof(SkillClassSetupAttribute),true).Length == 0)
					{
						continue;
					}
					// スキルクラスとして登録
					AddClassType(t);
				}
			}
			Debug.Log("Create SkillListControl instance."+datas.Count+"/"+sbdatas.Count);
		}
		
		/// <summary>
		/// スキルクラスで引数のスキルクラスを登録する
		/// </summary>
		/// <param name='t'>
		/// スキルクラスのタイプ
		/// </param>
		public void AddClassType(Type t)
		{
			// The template is created with the parameterless constructor, so setInfo runs and its
			// id and name become searchable. A marked type that is not a SkillBase, or lacks that
			// constructor, throws here.
			datas.Add(t);
			sbdatas.Add((SkillBase)Activator.CreateInstance(t));
		}
		
		/// <summary>
		/// 引数のスキルクラスを検索し、見つかったらインスタンスを返却する
		/// </summary>
		/// <returns>
		/// 見つかったらインスタンスを<br>
		/// 見つからなければnull
		/// </returns>
		/// <param name='s'>
		/// スキルクラス名
		/// </param>
		public SkillBase getClassFindType(string s)
		{
			// Matches on Type.FullName, for example SkillConfig.Skill_TCS100; the first match
			// wins.
			foreach(var t in datas){
                if (t.FullName == s)
                {
					return (SkillBase)Activator.CreateInstance(t);
				}
			}
			return null;
		}
		public SkillBase getClassFindType(string s,object[] d)
		{
			foreach(var t in datas){
				if(t.FullName == s){
					// Activator picks the constructor whose parameters fit the values in d.
					return (SkillBase)Activator.CreateInstance(t,d);
				}
			}
			return null;
		}
		
		/// <summary>
		/// 引数のスキルクラスを検索し、見つかったらインスタンスを返却する
		/// </summary>
		/// <returns>
		/// 見つかったらインスタンスを<br>
		/// 見つからなければnull
		/// </returns>
		/// <param name='s'>
		/// スキルID
		/// </param>
		public SkillBase getClassFindId(string s)
		{
			// The search uses the template's id but returns a new instance, so changes to the
			// result never touch the template. With duplicate ids, the class registered first
			// wins.
			for(int i=0; i<sbdatas.Count; i++){
				if(sbdatas[i].id == s){
					return (SkillBase)Activator.CreateInstance(datas[i]);
				}
			}
			return null;
		}
		public SkillBase getClassFindId(string s,object[] d)
		{
			for(int i=0; i<sbdatas.Count; i++){
				if(sbdatas[i].id == s){
					return (SkillBase)Activator.CreateInstance(datas[i],d);
				}
			}
			return null;
		}
		public SkillBase getClassFindId(string s,object fd,object td,object f,object[] d,int c)
		{
			var cl = getClassFindId(s);
			if(cl != null){
				cl.setBase(fd,td,f,d,c);
			}
			return cl; 
		}
		public SkillBase getClassFindId(string s,object fd,object td,object f,object[] d,int c,int p)
		{
			var cl = getClassFindId(s);
			if(cl != null){
				cl.setBase(fd,td,f,d,c,p);
			}
			return cl; 
		}
		
		
		/// <summary>
		/// 引数の名前からスキルクラスを検索し、見つかったらインスタンスを返却する
		/// </summary>
		/// <returns>
		/// 見つかったらインスタンスを<br>
		/// 見つからなければnull
		/// </returns>
		/// <param name='s'>
		/// スキル名
		/// </param>
		public SkillBase getClassFindName(string s)
		{
			for(int i=0; i<sbdatas.Count; i++){
				if(sbdatas[i].name == s){
					return (SkillBase)Activator.CreateInstance(datas[i]);
				}
			}
			return null;
		}
		public SkillBase getClassFindName(string s,object fd,object td,object f,object[] d,int c)
		{
			var cl = getClassFindName(s);
			if(cl != null){
				cl.setBase(fd,td,f,d,c);
			}
			return cl; 
		}
		public SkillBase getClassFindName(string s,object fd,object td,object f,object[] d,int c,int p)
		{
			var cl = getClassFindName(s);
			if(cl != null){
				cl.setBase(fd,td,f,d,c,p);
			}
			return cl; 
		}
		
		public SkillBase[] getClassAllInstance()
		{
			// Returns the template instances themselves in a new array; changing them changes what
			// later id and name lookups compare against.
			return sbdatas.ToArray();
		}
	}
	
	
}
