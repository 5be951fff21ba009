/*
 * Pairs an integer template id with an unlock_skills string; Read takes one ReadInt32 and then one
 * length-prefixed ReadString, and stores the string unparsed.
 */
using System.IO;
using UnityEngine;

public class UnlockSkillTemplate
{
	private int templateId;
	private string unlockSkills;

	public int template_id
	{
		get
		{
			return this.templateId;
		}
		set
		{
			this.templateId = value;
		}
	}

	public string unlock_skills
	{
		get
		{
			return this.unlockSkills;
		}
		set
		{
			this.unlockSkills = value;
		}
	}

	public static UnlockSkillTemplate Read(BinaryReader reader)
	{
		return new UnlockSkillTemplate
		{
			template_id = reader.ReadInt32(),
			unlock_skills = reader.ReadString()
		};
	}
}
