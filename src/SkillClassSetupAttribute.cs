/*
 * Marks a class so that SkillListControl registers it as a skill class.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class SkillClassSetupAttribute : Attribute
{
	public SkillClassSetupAttribute()
	{
	}
}
